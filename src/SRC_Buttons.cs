using System;
using UnityEngine;

/// <summary>
/// The main menu button enable/disable text and collider components. in game scene
/// </summary>
public class SRC_Buttons : MonoBehaviour
{
    public enum Action
    {
        Enable,     //enable texts and colliders
        Disable,    //disable texts and colliders
        Toggle,     //switch state of text and collider
    }
    public enum Trigger
    {
        OnClick,                //response on click
        OnMouseOver,            //response on mouse hover
        OnMouseOut,             //response on hover out
        OnPress,                //response on touch screen
        OnRelease,              //response on touch release
    }

    public Behaviour[] behaviors;               //behaviors need to be changed
    public Collider[] colliders;                //colliders need to be changed
    public GameObject[] objects;                //objects need to be changed
    public Action action;                       //which action is required
    public Trigger trigger = Trigger.OnClick;   //which trigger is applied

    /// <summary>
    /// Applies one action to every listed behaviour, collider and object; null arrays are skipped,
    /// but a null element inside one is not.
    /// </summary>
    private void DoStuff()
    {
        //attach behavior actions
        if (behaviors != null)
        {
            foreach (Behaviour b in behaviors)
            {
                if (action == Action.Enable) b.enabled = true;
                else if (action == Action.Disable) b.enabled = false;
                else if (action == Action.Toggle) b.enabled = !b.enabled;
            }
        }

        //attach collider actions
        if (colliders != null)
        {
            foreach (Collider c in colliders)
            {
                if (action == Action.Enable) c.enabled = true;
                else if (action == Action.Disable) c.enabled = false;
                else if (action == Action.Toggle) c.enabled = !c.enabled;
            }
        }

        //attach object actions
        if (objects != null)
        {
            foreach (GameObject obj in objects)
            {
                if (action == Action.Enable) NGUITools.SetActive(obj, true);
                else if (action == Action.Disable) NGUITools.SetActive(obj, false);
                else if (action == Action.Toggle) NGUITools.SetActive(obj, !obj.activeInHierarchy);
            }
        }
    }

    //mouse hover trigger
    void OnHover(bool isOver)
    {
        if (enabled)
        {
            // && binds tighter than ||, so this reads (over and OnMouseOver) or (out and
            // OnMouseOut).
            if (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut)
            {
                DoStuff();
            }
        }
    }

    //touch screen trigger
    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)
            {
                DoStuff();
            }
        }
    }

    //touch screen click trigger
    void OnClick() { if (enabled && trigger == Trigger.OnClick) DoStuff(); }
}
