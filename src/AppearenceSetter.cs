/*
 * Base for components restyled per LevelType: while enabled, SetAppearence stays subscribed to the
 * subclass's OnChanged event, in edit mode too.
 */
using UnityEngine;
using LANTAVAN.Server;

[ExecuteInEditMode]
public abstract class AppearenceSetter : MonoBehaviour {
    protected abstract event System.Action<LevelType> OnChanged;

    void OnEnable() {
        OnChanged += SetAppearence;
    }

    void OnDisable() {
        OnChanged -= SetAppearence;
    }

    protected abstract void SetAppearence(LevelType type);
}
