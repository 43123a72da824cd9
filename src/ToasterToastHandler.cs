using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the toaster's animated object and puts a toast (a child weapon) back in its slot once it
/// is finished.
/// </summary>
public class ToasterToastHandler : MonoBehaviour
{
	private class ToastSlot
	{
		public Transform parent;
		public Vector3 localPosition;
		public Quaternion localRotation;
	}

	private Dictionary<Transform, ToastSlot> toastSlots = new Dictionary<Transform, ToastSlot>();

	void Awake()
	{
		Weapon[] toasts = GetComponentsInChildren<Weapon>();
		for (int i = 0; i < toasts.Length; i++)
		{
			Transform toast = toasts[i].transform;
			ToastSlot slot = new ToastSlot();
			slot.parent = toast.parent;
			slot.localPosition = toast.localPosition;
			slot.localRotation = toast.localRotation;
			toastSlots[toast] = slot;
		}
	}

	public void ResetToast(Transform toast)
	{
		ToastSlot slot;
		if (toastSlots.TryGetValue(toast, out slot))
		{
			toast.parent = slot.parent;
			toast.localPosition = slot.localPosition;
			toast.localRotation = slot.localRotation;
		}
	}
}
