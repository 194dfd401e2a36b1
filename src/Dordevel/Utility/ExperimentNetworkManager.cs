using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Dordevel.Utility
{
    /// <summary>
    /// Downloads the experiments description; the answer's text stays in RequstResult.
    /// </summary>
    public class ExperimentNetworkManager : MonoBehaviour
    {
        [Header("General settings")]
        [SerializeField]
        private string url = string.Empty;

        /// <summary>
        /// Empty when the url is empty or the request failed.
        /// </summary>
        public string RequstResult { get; private set; }

        public void BeginLoading(Action onLoaded)
        {
            StartCoroutine(LoadingRoutine(onLoaded));
        }

        private IEnumerator LoadingRoutine(Action onLoaded)
        {
            RequstResult = string.Empty;

            if (!string.IsNullOrEmpty(url))
            {
                using (var request = UnityWebRequest.Get(url))
                {
                    yield return request.SendWebRequest();

                    if (request.result == UnityWebRequest.Result.Success)
                    {
                        RequstResult = request.downloadHandler.text;
                    }
                    else
                    {
                        Debug.LogWarning("ExperimentNetworkManager: " + request.error);
                    }
                }
            }

            onLoaded?.Invoke();
        }
    }
}
