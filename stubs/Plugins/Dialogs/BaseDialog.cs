// Stand-in for the native dialogs plugin: a dialog that stays open until it is answered (by a test or the example), then sends COMPLETE_ACTION with the answer.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

public abstract class BaseDialog : EventDispatcher
{
	public const string COMPLETE_ACTION = "complete_action";

	private static readonly List<BaseDialog> m_open = new List<BaseDialog>();

	private string m_title;

	// Test hook: the dialogs shown and not yet answered, oldest first.
	public static List<BaseDialog> Open { get { return m_open; } }

	public string Title { get { return m_title; } }

	// Test hook: answers the dialog as the player would (see Close).
	public void Answer(AndroidDialogResult result) { Close((int)result); }

	// Test hook: answers the dialog as the player would (see Close).
	public void Answer(IOSDialogResult result) { Close((int)result); }

	// Closes the dialog: it leaves Open, COMPLETE_ACTION is sent at once with the answer as a boxed int,
	// and the dialog's object is destroyed at the end of the frame.
	private void Close(int result)
	{
		if (!m_open.Contains(this))
		{
			throw new InvalidOperationException("This dialog was already answered.");
		}
		m_open.Remove(this);
		OnAnswer(result);
		dispatchEvent(COMPLETE_ACTION, result);
		Destroy(gameObject);
	}

	// What the dialog itself does with an answer before its listeners hear of it.
	protected virtual void OnAnswer(int result)
	{
	}

	// A new open dialog of that type on its own object.
	protected static T Show<T>(string title) where T : BaseDialog
	{
		GameObject dialogObject = new GameObject(typeof(T).Name);
		T dialog = dialogObject.AddComponent<T>();
		dialog.m_title = title;
		m_open.Add(dialog);
		return dialog;
	}

	protected void OnDestroy()
	{
		m_open.Remove(this);
	}
}
