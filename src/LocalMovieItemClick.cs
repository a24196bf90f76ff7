/*
 * Plays the video whose index is the numeric suffix of the pressed object's name through
 * MovieListUI, then hides the list.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using Client.Util;
using Client.UI;
using Client.ByAndroid.Data;
using Client.ByAndroid.Bridge;

public class LocalMovieItemClick : EventTrigger
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        GameObject clickGameObject = eventData.pointerPress;
        MovieListUI.Instance.PlayVideo(Formatter.NumPostfix(clickGameObject.name));
        MovieListUI.Instance.Show(false);
    }
}
