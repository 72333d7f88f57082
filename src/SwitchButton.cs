/*
 * Toggle button that flips its status on click and runs the synchronous handler with the new
 * value. It then calls On or Off, and finally passes the async handler the new value with OnAsync
 * and OffAsync as callbacks it may invoke.
 */
using UnityEngine;
using System;

public class SwitchButton : MonoBehaviour {
	
	[SerializeField] protected bool      status;
	
	
	protected bool Status { get { return status; } }
	
	private Action<bool>                         onClickEvent;
	private Action<bool, Action, Action>         onClickEventAsync;
	
	public void SetOnClickEvent(Action<bool> @event) {
		onClickEvent = @event;
	}
	
	public void SetOnClickEventAsync(Action<bool, Action, Action> @event) {
		onClickEventAsync = @event;
	}
	
	protected virtual void OnClick() {
		status = !status;
		if(onClickEvent != null) {
			onClickEvent(status);
		}
		if(status) { On();  }
		else       { Off(); }
		if(onClickEventAsync != null) {
			onClickEventAsync(status, OnAsync, OffAsync);
		}
	}
	
	protected virtual void On() {
	}
	
	protected virtual void Off() {
	}
	
	protected virtual void OnAsync() {
	}
	
	protected virtual void OffAsync() {
	}
}
