/*
 * Tracks child transforms, each with the PressButton found on it or below it, and merges their
 * events into one pressed state: a down on any button sets it and an up on any button clears it.
 * While that state is set, any button's object-enter report is passed to the callback supplied
 * through OnEnterCallback. OnEnable registers all current children, and AddChild, RemoveChild and
 * Clear keep the map and the button listeners in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PressGroup : MonoBehaviour
{
    /// <summary>
    /// A child without a PressButton is still stored, with a null value, so later AddChild calls
    /// skip it.
    /// </summary>
    private Dictionary<Transform, PressButton> mElements = new Dictionary<Transform, PressButton>();
    private Action<GameObject> mEnterCallback;
    private bool mPressing;

	private void OnEnable()
	{
        for (int i = 0; i < transform.childCount; i++)
        {
            var tran = transform.GetChild(i);
            AddChild(tran);
        }
	}

    /// <summary>
    /// Reparents the child only when needed. The ContainsKey check makes repeated calls, such as
    /// one from every OnEnable, register each button once.
    /// </summary>
    public void AddChild(Transform child, bool worldPositionStays = false)
    {
        if (child.parent != transform)
        {
            child.SetParent(transform, worldPositionStays);
        }
        if (!mElements.ContainsKey(child))
        {
            var element = child.GetComponentInChildren<PressButton>();
            registElement(element);
            mElements.Add(child, element);
        }
    }

    public void RemoveChild(Transform child)
    {
        PressButton element;
        if (mElements.TryGetValue(child, out element))
        {
            unregistElement(element);
            mElements.Remove(child);
        }
    }

    private void registElement(PressButton pressButton)
    {
        // Unity's bool test also treats a destroyed button as missing.
        if (!pressButton)
        {
            return;
        }
        pressButton.onDown.AddListener(onPress);
        pressButton.onUp.AddListener(onUp);
        pressButton.onExit.AddListener(onExit);
        // Plain assignment replaces any object-enter handler already set on the button;
        // unregistElement sets it back to null.
        pressButton.onObjectEnter = onObjectEnter;
    }

    private void unregistElement(PressButton pressButton)
    {
        if (!pressButton)
        {
            return;
        }
        pressButton.onDown.RemoveListener(onPress);
        pressButton.onUp.RemoveListener(onUp);
        pressButton.onExit.RemoveListener(onExit);
        pressButton.onObjectEnter = null;
    }

    private void onPress()
    {
        mPressing = true;
    }

    private void onUp()
    {
        mPressing = false;
    }

    private void onExit()
    {
    }

    private void onObjectEnter(GameObject selected)
    {
        // Enter reports outside a press, or before a callback is set, are dropped.
        if (mPressing && mEnterCallback != null)
        {
            mEnterCallback(selected);
        }
    }

    public void Clear()
    {
        mPressing = false;
        foreach (var element in mElements.Values)
        {
            unregistElement(element);
        }
        mElements.Clear();
    }

    public Action<GameObject> OnEnterCallback
    {
        set
        {
            mEnterCallback = value;
        }
    }
}
