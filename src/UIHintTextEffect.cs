/*
 * Shows a child Text object while the pointer is over this object, and hides it on exit and
 * whenever the component is enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Client.Util;
using UnityEngine.UI;

public class UIHintTextEffect : EventTrigger 
{
	private GameObject _hintTextGo;

	private void Awake()
	{
		Transform tf = this.transform.Find("Text");
		if(null != tf)
		{
			this._hintTextGo = tf.gameObject;
		}
        else
        {
            // When there is no child named Text, the object's name is logged instead and the field
            // stays null.
            Debug.Log(this.gameObject.name);
        }
	}

	private void OnEnable()
	{
		if(null!=this._hintTextGo)
		{
			this._hintTextGo.SetActive(false);
		}
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter (eventData);

		this._hintTextGo.SetActive (true);
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit (eventData);

		this._hintTextGo.SetActive (false);
	}


}
