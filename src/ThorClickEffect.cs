/*
 * On each pointer click, plays the shared click sound when an AudioManager exists, then sends an
 * optional OnClick message to the components on this GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ThorClickEffect : EventTrigger {

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (null != AudioManager.Instance)
            AudioManager.Instance.PlayAudio(AudioManager.SceneAndioType.Click, Vector3.zero);

        gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
