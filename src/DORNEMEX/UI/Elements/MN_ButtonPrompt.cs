/*
 * Drives a controller button prompt made of an icon and a text label. UpdateData casts the chosen
 * button enum to an index, hands it to the nested image component, and then pushes the stored text
 * into the text field. MUI_ButtonPromptImage looks up the sprite by that index in the prompt image
 * library. It reassigns the sprite and marks layout dirty only when the sprite changes. Callers
 * can hide both parts together, ask whether either part is hidden, or gray the prompt out with
 * styles from MachStyleSupplier. The hidden references are used without null checks, so they must
 * be assigned before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DORNEMEX.Input;

namespace DORNEMEX.UI.Elements
{
    [ExecuteInEditMode]
    public class MUI_ButtonPrompt : AButtonElement, IButtonPromptElement
    {
        public CONTROLLER_BUTTONS buttonPromptButton;

        public string buttonPromptText = "New Prompt";

        [HideInInspector]
        public MUI_ButtonPromptImage myButtonImage;

        [HideInInspector]
        public TextMeshProUGUI myTextField;

        [HideInInspector]
        public Image myImage;

        [HideInInspector]
        public LayoutElement myLayoutElement;

        protected override void Element_Start()
        {
            UpdateData();
        }

        public void SetButtonPromptText(string newText)
        {
            buttonPromptText = newText;

            // The comparison skips the assignment when the field already shows this text.
            if (myTextField.text != buttonPromptText)
            {
                myTextField.text = buttonPromptText;
            }
        }

        public void UpdateData()
        {
            // The enum value is used directly as an array index, so the order of
            // CONTROLLER_BUTTONS must match the order of the library's sprites.
            myButtonImage.SetImageNum((int)buttonPromptButton);
            SetButtonPromptText(buttonPromptText);
        }

        public void ShowImageAndText(bool show)
        {
            myButtonImage.gameObject.SetActive(show);
            myTextField.gameObject.SetActive(show);
        }

        public bool HasHiddenTextOrImage()
        {
            // Returns true if either the icon or the label is inactive, and false only when both
            // are active.
            if (!myButtonImage.gameObject.activeSelf)
            {
                return true;
            }

            if (!myTextField.gameObject.activeSelf)
            {
                return true;
            }

            return false;

        }

        public void setGrayscale(bool grayscale)
        {
            // A null material makes the Image fall back to its default UI material, which undoes
            // the grayscale look.
            myButtonImage.GetComponent<Image>().material = grayscale ? MachStyleSupplier.grayscaleUIMaterial : null;
            myTextField.color = grayscale ? MachStyleSupplier.buttonPromptDisabledTextColor : MachStyleSupplier.buttonPromptTextColor;
            CanvasGroup group = GetComponent<CanvasGroup>();
            // Only prompts that carry a CanvasGroup are also faded to half alpha; others change
            // only the icon material and the text color.
            if (group != null)
            {
                group.alpha = grayscale ? .5f : 1f;
            }
        }
    }
    [RequireComponent(typeof(Image))]
    public class MUI_ButtonPromptImage : MonoBehaviour
    {
        public void SetImageNum(int imageNum)
        {
            var image = GetComponent<Image>();
            var icons = DORNEMEXButtonPromptImageLibrary.GetButtonPromptImages();
            // A null library leaves the current sprite in place, and an index past the array's end
            // throws.
            if (icons != null && image.sprite != icons[imageNum])
            {
                image.sprite = icons[imageNum];
                image.SetLayoutDirty();
            }
        }
    }
}
