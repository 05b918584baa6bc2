/*
 * Carries the opened book's OpenSealedBookData into DTSBDayBookView. The parameterless constructor
 * leaves it null, which makes the view's refresh return early.
 */
using TeldeRia;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using UnityEngine;
using UnityEngine.UI;

//九秘天书界面
public class DTSBDayBookContent : UIFramework.BaseContext
{
    public OpenSealedBookData openSealedBookData;

    public DTSBDayBookContent(OpenSealedBookData BookData) : base(UIFramework.UIType.DTSBDayBookView)
    {
        openSealedBookData = BookData;
    }

    public DTSBDayBookContent() : base(UIFramework.UIType.DTSBDayBookView)
    {
    }
}
