/*
 * Shows one bar slot as active or inactive by swapping each image's color between its original
 * value and a fully transparent copy. Init must run before SetActive, because it captures the
 * colors from the images. The inactive image may be missing; the active image is used without a
 * check.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudElementBarElement : MyUIElement {
    public Image inactiveImage;
    public Image activeImage;
    public bool hideInactiveGfxIfActive = true;

    private bool _isActive;
    private Color _inactiveColor;
    private Color _activeColor;
    private Color _inactiveColorOut;
    private Color _activeColorOut;

    public void Init ()
    {
        if (inactiveImage){
            _inactiveColor = inactiveImage.color;
        }
        _activeColor = activeImage.color;
        // The transparent copies keep the RGB values and set only alpha to 0.
        _inactiveColorOut = _inactiveColor;
        _inactiveColorOut.a = 0f;
        _activeColorOut = _activeColor;
        _activeColorOut.a = 0f;

    }
    public void SetActive (bool active)
    {
        if (active){
            if (inactiveImage){
                if (hideInactiveGfxIfActive){
                    // When hideInactiveGfxIfActive is set, the inactive graphic vanishes under the
                    // active one.
                    inactiveImage.color = _inactiveColorOut;                
                }else{
                    inactiveImage.color = _inactiveColor;
                }
            }
            activeImage.color = _activeColor;
        }else{
            if (inactiveImage){
                inactiveImage.color = _inactiveColor;
            }
            activeImage.color = _activeColorOut;
        }
    }

}
