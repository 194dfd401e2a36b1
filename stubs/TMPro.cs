// Stand-in for TextMesh Pro (TMPro): a TextMeshPro component that holds its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField]
        private string m_text = string.Empty;

        public string text { get => m_text; set => m_text = value; }
    }
}
