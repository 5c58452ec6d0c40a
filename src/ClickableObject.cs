using System;
using UnityEngine;

/// <summary>
/// Relays OnClick to an action assigned from outside; with none set, clicking does nothing.
/// </summary>
public class ClickableObject : MonoBehaviour, IClickableObject
{
    public Action OnClickAction;
    public void OnClick()
    {
        //If there are any action called from outside
        if(OnClickAction != null)
            OnClickAction();
    }
}
