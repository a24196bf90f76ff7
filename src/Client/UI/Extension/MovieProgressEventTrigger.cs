/*
 * Forwards pointer-up events to a MovieProgressControl on the same transform, looked up in Start;
 * if there is none, the event is dropped.
 */
using UnityEngine.EventSystems;
using Client.UI;
using UnityEngine;
namespace Client.UI.Extension
{
	public class MovieProgressEventTrigger : EventTrigger
	{
        private MovieProgressControl _progressControl;

		private void Start()
        {
            _progressControl = this.transform.GetComponent<MovieProgressControl>();
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (null != _progressControl)
            {
                _progressControl.OnPointerUp(eventData);
            }
        }
    }
}
