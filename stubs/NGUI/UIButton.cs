// Stand-in for NGUI 3.x UIButton, EventDelegate and the tap side of UICamera.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// A method, named on a target component, with the arguments the inspector gives it (none, or
// values written as text and converted to the method's parameter types).
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public string[] parameters = new string[0];

	public void Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName))
			return;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		int count = parameters != null ? parameters.Length : 0;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = Array.Find(t.GetMethods(flags | BindingFlags.DeclaredOnly), x => x.Name == methodName && x.GetParameters().Length == count);
			if (m != null)
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = new object[count];
				for (int i = 0; i < count; i++)
				{
					Type pt = ps[i].ParameterType;
					args[i] = pt.IsEnum ? Enum.Parse(pt, parameters[i], true) : Convert.ChangeType(parameters[i], pt, System.Globalization.CultureInfo.InvariantCulture);
				}
				m.Invoke(target, args);
				return;
			}
		}
		Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + " with " + count + " arguments");
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		// A copy, so a callback may change the list.
		foreach (EventDelegate d in list.ToArray())
		{
			if (d != null)
				d.Execute();
		}
	}
}

public class UIButton : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	// The button being clicked, while its click is delivered.
	public static UIButton current;

	public Color defaultColor = new Color(1f, 1f, 1f, 1f);
	public Color hover = new Color(1f, 1f, 1f, 1f);
	public Color pressed = new Color(1f, 1f, 1f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	public List<EventDelegate> onClick = new List<EventDelegate>();

	string mNormalSprite;

	// Taps are instantaneous here, so an enabled button is always Normal.
	public State state
	{
		get { return isEnabled ? State.Normal : State.Disabled; }
	}

	// Enabled while the component is enabled and its collider, if any, is enabled.
	public bool isEnabled
	{
		get
		{
			if (!enabled)
				return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null)
				c.enabled = value;
			else
				enabled = value;
		}
	}

	// Setting it also sets the UISprite on the same object.
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null)
			{
				UISprite s = GetComponent<UISprite>();
				if (s != null)
					return s.spriteName;
			}
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			UISprite s = GetComponent<UISprite>();
			if (s != null)
				s.spriteName = value;
		}
	}
}

public static class UICamera
{
	// A tap on the object, as NGUI delivers it: a disabled button ignores it; otherwise the
	// button's onClick list runs and OnClick is sent to the object, with UIButton.current set.
	// Returns false when the tap was ignored.
	public static bool Tap(GameObject go)
	{
		// The touch comes in a frame's Update pass, after the Start of objects shown since.
		Engine.StartPending();
		if (go == null || !go.activeInHierarchy)
			return false;
		Collider c = go.GetComponent<Collider>();
		if (c != null && !c.enabled)
			return false;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
			return false;

		UIButton.current = button;
		try
		{
			if (button != null)
				EventDelegate.Execute(button.onClick);
			go.SendMessage("OnClick");
		}
		finally
		{
			UIButton.current = null;
		}
		return true;
	}
}
