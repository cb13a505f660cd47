/*
 * At start, sets each child UILabel named "lang_<key>" to the I18NTextManager text for <key>.
 */
using KLib;
using UnityEngine;

public class AutoI18N : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
        string text_frame = "lang_";
        var labelList = GetComponentsInChildren<UILabel>();
        for (int i = 0; i < labelList.Length; i++)
        {
            UILabel l = labelList[i];
            string text = l.name;

            int findIndex = text.IndexOf(text_frame);
            // Only a prefix match counts: "btn_lang_ok" is skipped, while "lang_ok" looks up "ok".
            if(findIndex == 0)
            {
                l.text = I18NTextManager.GetText(text.Substring(text_frame.Length));
            }
        }
	}

}
