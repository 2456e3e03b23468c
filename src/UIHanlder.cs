/*
 * Registry of UI providers, filled after UIInit creates its lists: it opens, closes and updates
 * the providers and keeps a queue of panels waiting to show. Providers report through
 * UI_DoVisibled and UI_Hided; the last visible entry becomes current_visible. Each UI_Hided shows
 * the oldest held provider, so the queue drains one panel per hide. The callbacks return early
 * while the lists are null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIHanlder : MonoBehaviour
{
    public UIInit uiInit;
    /// <summary>
    /// Walked in registration order by the close and update methods; Add accepts duplicates, and
    /// Remove drops one copy.
    /// </summary>
    public List<IUIProvider> _providers;

    public bool uiHide = false;

    public static UIHanlder get
    {
        get { return Singleton<UIHanlder>.Instance; }
    }

    /// <summary>
    /// First in, first out: index 0 is shown first, and the same provider can be held more than
    /// once.
    /// </summary>
    public List<IUIProvider> held_providers;
    public List<IUIProvider> visibled_ui_providers;

    public Color32 uiDarkBackgroundColor;

    public IUIProvider current_visible;

    private bool closing_all;

    #region methods from UIProvider

    public void Initialization()
    {
        uiInit.Do_Load();
    }

    public void UI_Add(IUIProvider uiProvider)
    {
        _providers.Add(uiProvider);
    }

    public void UI_Remove(IUIProvider uiProvider)
    {
        _providers.Remove(uiProvider);

    }

    public void UI_Open(IUIProvider uiProvider) {

        if (_providers.Contains(uiProvider)) {
            uiProvider.UI_DoVisible();
        }
    }

    public void UI_Close(IUIProvider uiProvider) {

        if (_providers.Contains(uiProvider)) {
            uiProvider.UI_DoHide();
        }
    }

    /// <summary>
    /// Hides every provider and drops it from the visible list without waiting for UI_Hided.
    /// Held providers stay held: none is shown while the others close.
    /// </summary>
    public void CloseAll() {
        // If a provider's UI_DoHide calls UI_Hided straight away, this flag stops
        // UI_Delay_DoVisible from showing a held panel in the middle of the close.
        closing_all = true;
        for (int i = 0; i < _providers.Count; i++) {
            _providers[i].UI_DoHide();

            // Removed here too, so the visible list ends empty even for a provider whose hide does
            // not report back.
            if (visibled_ui_providers.Contains(_providers[i])) {
                visibled_ui_providers.Remove(_providers[i]);
            }
        }
        closing_all = false;
    }

    public void UI_Close_BesidesThis(IUIProvider uiProvider) {

        for (int i = 0; i < _providers.Count; i++) {
            if (uiProvider != _providers[i]) {
                _providers[i].UI_DoHide();
            }
        }
    }

    public void UI_Close_BesidesThis_ByName(List<string> uiProvidersName) {

        for (int i = 0; i < _providers.Count; i++) {
            // Matches by IUIProvider.name; providers named in the list are left as they are.
            if (!uiProvidersName.Contains(_providers[i].name)) {
                _providers[i].UI_DoHide();
            }
        }
    }


    public void UI_DoUpdate(IUIProvider uiProvider)
    {
        for (int i = 0; i < _providers.Count; i++) { 
            if (uiProvider == _providers[i]) {
                _providers[i].UI_DoUpdate();
            }
        }
    }

    public void UI_DoUpdate() {
        for (int i = 0; i < _providers.Count; i++) {
            _providers[i].UI_DoUpdate();
        }
    }

    public void UI_HideAll() {

        // Each call flips the root's active state, so calls must come in pairs.
        uiHide = !uiHide;

        if (!uiHide) {
            GameObjectHandler.get.UIRootObject.SetActive(true);
        } else {
            GameObjectHandler.get.UIRootObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows at once when no panel is visible; otherwise the provider is held, unless it is the top
    /// visible one already.
    /// </summary>
    public void UI_Delay_DoVisible(IUIProvider uiProvider) {

        if (visibled_ui_providers.Count > 0) {
            
            // With visible [A, B], showing B again does nothing, while showing A or C holds it;
            // held_providers is not checked for repeats.
            if (visibled_ui_providers[visibled_ui_providers.Count - 1] != uiProvider) {
                held_providers.Add(uiProvider);
            }
        } else {
            uiProvider.UI_DoVisible();
        }
    }

    public void UI_Delay_Remove(IUIProvider uiProvider) {
        held_providers.Remove(uiProvider);
    }

    public void UI_Delay_DoVisible() {

        if (held_providers == null || closing_all)
            return;

        // Shows only the first held provider; the rest wait for later hides.
        if (held_providers.Count > 0) {
            IUIProvider heldProvider = held_providers[0];
            heldProvider.UI_DoVisible();
            UI_Delay_Remove(heldProvider);
        }
    }

    public void UI_DoVisibled(IUIProvider uiProvider) {

        if (visibled_ui_providers == null)
            return;

        // There is no duplicate check, so a provider reporting twice is listed twice and one
        // UI_Hided removes only one copy.
        visibled_ui_providers.Add(uiProvider);
        current_visible = uiProvider;
    }

    public void UI_Hided(IUIProvider uiProvider) {

        if (visibled_ui_providers == null)
            return;

        visibled_ui_providers.Remove(uiProvider);

        if (visibled_ui_providers.Count > 0) {
            // Falls back to the most recently shown provider that is still visible.
            current_visible = visibled_ui_providers.Last();
        }
        else
        {
            current_visible = null;
        }

        // Each hide releases at most one held provider.
        UI_Delay_DoVisible();
    }

    #endregion

}
