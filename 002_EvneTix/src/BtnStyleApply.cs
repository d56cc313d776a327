/*
 * Copies a BtnStyle's colors, transition, sprite states and animator controller onto the
 * Selectable on the same GameObject when enabled, in edit mode as well. An Animator is added for
 * Animation transitions and removed otherwise. In play mode the component destroys itself once the
 * style is applied.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[ExecuteInEditMode]
public class BtnStyleApply : MonoBehaviour
{
    public BtnStyle style;

    void OnEnable()
    {
        if (style != null) applyStyle();
    }

    public void applyStyle()
    {
        Selectable select = GetComponent<Selectable>();
        bool keepInteractable = select.interactable;
        // Interactable is forced on while the style is copied, and the saved value is put back on
        // the last line.
        select.interactable = true;
        select.colors = style.colors;
        select.transition = style.transition;
        select.spriteState = style.spriteState;
        if (select.transition == Selectable.Transition.Animation)
        {
            Animator anim = gameObject.GetComponent<Animator>();
            if (anim == null)
                anim = gameObject.AddComponent<Animator>();
            anim.runtimeAnimatorController = style.animationController;


        }
        else
        {
            if (Application.isPlaying)
                Destroy(GetComponent<Animator>());
            else
                DestroyImmediate(GetComponent<Animator>());

        }

        if (style.overrideSound)
            if (select is AdvancedButton)
            {
                AdvancedButton advancedButton = select as AdvancedButton;
                advancedButton.clipSound = style.clipSound;
            }

        // Destroy is deferred until the end of the frame, so the interactable restore below still
        // runs.
        if (Application.isPlaying)
            Destroy(this);
        select.interactable = keepInteractable;

    }

}
