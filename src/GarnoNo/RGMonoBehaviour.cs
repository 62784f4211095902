using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo
{
    /// <summary>
    /// MonoBehaviour with the Image and RectTransform of its object, looked up once.
    /// </summary>
    public class RGMonoBehaviour : MonoBehaviour
    {
        private Image _image;
        public Image image { get { return _image ?? (_image = GetComponent<Image>()); } }

        private RectTransform _rectTransform;
        public RectTransform rectTransform { get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); } }
    }
}
