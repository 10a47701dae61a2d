// Stand-in for the Unity engine's UI (not Unity's code): plain holders of the values the game's
// scripts set (UnityEngine.UI, CanvasGroup) and the pointer-event interfaces (UnityEngine.EventSystems).
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
		public bool interactable = true;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class RawImage : Graphic
	{
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Selectable : Behaviour { }

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Slider : Selectable
	{
		float v;
		public float value { get => v; set => v = Mathf.Clamp01(value); }
	}

	public class Scrollbar : Selectable { }
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { }
	public interface IPointerExitHandler : IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { }
	public interface IPointerUpHandler : IEventSystemHandler { }
}
