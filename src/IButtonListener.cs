/*
 * Implemented by anything that wants to be told when a Button3D fires.
 */
using UnityEngine;

public interface IButtonListener {
	void OnButton(Button3D button);
}
