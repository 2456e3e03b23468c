/*
 * Describes one UI element's look as XML attributes: its type and state, atlas and sprite names,
 * position and drawing depth.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

	[Serializable]
	public class UITypeData {

		[XmlAttribute]
		public string ui_type;

		[XmlAttribute]
		public string state;

		[XmlAttribute]
		public string atlas_name;

		[XmlAttribute]
		public string sprite_name;

		[XmlAttribute]
		public float x;

		[XmlAttribute]
		public float y;

		[XmlAttribute]
		public int depth;
	}
