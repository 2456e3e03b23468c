/*
 * Orders barn item transforms by the integer shown in each one's "ui_barn_main_item_count_label"
 * child, largest first. Sorting with it puts the highest counts at the front.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBarnItemComparer : IComparer<Transform>{
  public int Compare(Transform child1, Transform child2) {
    UILabel child1_item_count_number = GOM.FindChild(child1.gameObject,"ui_barn_main_item_count_label").GetComponent<UILabel>();
    UILabel child2_item_count_number = GOM.FindChild(child2.gameObject,"ui_barn_main_item_count_label").GetComponent<UILabel>();
    // int.Parse throws if the label text is not a plain integer.
    int child1_number = int.Parse(child1_item_count_number.text);
    int child2_number = int.Parse(child2_item_count_number.text);
    if (child1_number == child2_number) return 0;
    else if (child1_number > child2_number) return -1;
    else return 1;
  }
}
