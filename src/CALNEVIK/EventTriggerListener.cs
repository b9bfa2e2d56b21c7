using UnityEngine;
using UnityEngine.EventSystems;

namespace CALNEVIK {
	/// <summary>
	/// Runs onClick when the engine's event system reports a pointer click on this object.
	/// </summary>
	public class EventTriggerListener : MonoBehaviour, IPointerClickHandler {
		public delegate void VoidDelegate(GameObject go);
		public VoidDelegate onClick;

		public static EventTriggerListener Get(GameObject go){
			EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
			if(listener==null){
				listener = go.AddComponent<EventTriggerListener>();
			}
			return listener;
		}

		public void OnPointerClick(PointerEventData eventData){
			if(onClick!=null){
				onClick(gameObject);
			}
		}
	}
}
