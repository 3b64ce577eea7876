/*
 * Sets the Text to the localized string for languageId on each enable. Ids of 0 or less leave the
 * text unchanged, and a language change while the object stays enabled is not picked up.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 多语言组件
/// </summary>
[RequireComponent(typeof(Text))]
public class LanguageText : MonoBase
{
    public int languageId;
    private Text lblText;
    Text LblText
    {
        get
        {
            if (lblText == null)
                lblText = GetComponent<Text>();
            return lblText;
        }
    }
    protected override void OnEnable()
    {
        if (languageId > 0 && LblText!=null)
        {
            LblText.text = languageId.ToLangeuage();
        }
    }
}
