// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): plain
// components holding what the game sets, nothing drawn. Button.onClick runs its listeners when the
// player taps; the drag handlers are called by the player as a finger drags.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class Button : Selectable
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		internal override Component Clone() {
			var b = (Button)base.Clone();
			b.onClick = new ButtonClickedEvent();
			return b;
		}

		public class ButtonClickedEvent
		{
			List<Action> listeners = new List<Action>();
			public void AddListener(Action call) { listeners.Add(call); }
			public void Invoke() { listeners.ForEach(l => l()); }
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
