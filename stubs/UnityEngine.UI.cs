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
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public float fillAmount = 1f;
		public Type type;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Slider : Selectable
	{
		public float minValue = 0f, maxValue = 1f;
		float v;
		public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
	}

	public class Scrollbar : Selectable
	{
		float v;
		public float value { get => v; set => v = Mathf.Clamp01(value); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}
