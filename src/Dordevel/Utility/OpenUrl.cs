using UnityEngine;
using UnityEngine.UI;

namespace Dordevel.Utility
{
    /// <summary>
    /// Button is required because the click listener is attached to it in OnEnable.
    /// </summary>
    [RequireComponent(typeof(Button))]
    /// <summary>
    /// Предоставляет возможность открывать выбранный URL при нажатии на привязанную к скрипту кнопку.
    /// </summary>
    public class OpenUrl : MonoBehaviour
    {
        [SerializeField]
        private string targetUrl = string.Empty;

        private Button targetButton;

        void Awake()
        {
            targetButton = GetComponent<Button>();
        }

        /// <summary>
        /// The listener is added on enable and removed on disable, so one click opens the link
        /// once, even after the object is re-enabled.
        /// </summary>
        void OnEnable()
        {
            if (targetButton != null)
            {
                targetButton.onClick.AddListener(ConfirmAndOpenUrl);
            }
        }

        void OnDisable()
        {
            if (targetButton != null)
            {
                targetButton.onClick.RemoveListener(ConfirmAndOpenUrl);
            }
        }

        /// <summary>
        /// Если ссылка указана, открываем её. В противном случае отсылаем сообщение в Debug.
        /// </summary>
        public void ConfirmAndOpenUrl()
        {
            // An empty or null URL only logs an error naming this object, and nothing is opened.
            if (string.IsNullOrEmpty(targetUrl))
            {
                Debug.LogErrorFormat("TargetUrl is null in: {0}", name);
                return;
            }

            Application.OpenURL(targetUrl);
        }
    }
}
