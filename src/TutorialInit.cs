using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds TutorialHandler's tutorial list from the bundled type data, merged with saved progress
/// when a save exists.
/// </summary>
public class TutorialInit : MonoBehaviour {

	bool inited = false;

	//###########################   methods   ###########################

	//Do Load (for Load)
	public void Do_Load() {

		if(inited == false) {

			TutorialHandler.get.tutorialsData = new List<TutorialData>();

			List<TutorialTypeData> tutorialsTypeData = (new XMLManager<TutorialTypeData>()).Load(StaticData.GAME_TUTORIAL_DATA_FILE_NAME);

			// When an XMLVersion key exists, the binary copy replaces the XML list loaded above.
			if(PlayerPrefs.HasKey("XMLVersion") == true) {

				tutorialsTypeData = (new BGDataSaver<TutorialTypeData>()).Load(StaticData.GAME_TUTORIAL_DATA_FILE_NAME + ".bin");
			}

			if(LocalStorageHandler.get.data.Data_GetExist() == true) {

				var data = LocalStorageHandler.get.data.Data_Get();

				TutorialHandler.get.tutorialsData = data.tutorialData;

				// Saved entries are kept as they are; type entries whose IDs the save lacks are
				// appended, even when the save holds as many entries (an old ID that was removed).
				if(tutorialsTypeData.Exists(tt => TutorialHandler.get.tutorialsData.Exists(t => t.ID.Equals(tt.ID)) == false)) {

					for(int i = 0; i < tutorialsTypeData.Count; i ++) {

						if(TutorialHandler.get.tutorialsData.Exists(t => t.ID.Equals(tutorialsTypeData[i].ID)) == false) {

							TutorialHandler.get.tutorialsData.Add(TutorialHandler.get.data.GetDataFromTypeData(tutorialsTypeData[i]));
						}
					}
				}

				inited = true;
				return;
			}

			// With no save, every type entry becomes a fresh tutorial entry.
			for(int i = 0; i < tutorialsTypeData.Count; i ++) {

				TutorialHandler.get.tutorialsData.Add(TutorialHandler.get.data.GetDataFromTypeData(tutorialsTypeData[i]));
			}

			inited = true;
		}
	}

	//Do Save (for Save)
	public void Do_Save() {
	}

	//Do Clear (for Clear)
	public void Do_Clear() {

		if(inited == true) {

			inited = false;
		}
	}
}
