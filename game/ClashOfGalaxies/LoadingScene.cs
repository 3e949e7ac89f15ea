/*
 * Shows a loading screen whose percentage text first runs ahead of an asynchronous scene load and
 * then follows it, and lets the new scene activate only once the text reads 100%. Callers reach it
 * through the static Instance, which Awake sets to whichever copy awoke last.
 */
using System.Collections;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ClashOfGalaxies
{
    public class LoadingScene : MonoBehaviour
    {
        [SerializeField]
        TextMeshProUGUI _progressPercent;
        [SerializeField]
        GameObject _loadingUI;
        private AsyncOperation _progress;

        static LoadingScene _instance;
        public static LoadingScene Instance { get { return _instance; } }
        private void Awake()
        {
            _instance = this;
        }
        public void LoadScene(string sceneName)
        {
            MusicManager.Instance.StopMusic();
            StartCoroutine(FakeProgress(sceneName));
        }
        void ShowLoadingUI()
        {
            _loadingUI.SetActive(true);
        }
        void OnDestroy()
        {
            StopAllCoroutines();
        }
        IEnumerator FakeProgress(string sceneName)
        {
            ShowLoadingUI();
            _progress = SceneManager.LoadSceneAsync(sceneName);
            // While activation is held back, Unity reports load progress of at most 0.9, so the
            // later loop waits for 0.9 rather than 1.
            _progress.allowSceneActivation = false;
            int count = 0;
            yield return new WaitForSeconds(0.1f);
            // The integer Range excludes its upper bound, so this first climb stops at 6 to 15
            // percent.
            int rand = UnityEngine.Random.Range(6, 16);
            while (count < rand)
            {
                count++;
                _progressPercent.text = count + "%";
                yield return null;
            }
            while (_progress.progress < .9f)
            {
                // Maps real progress from 0–0.9 onto 0–100. For example, progress 0.45 gives a
                // target of 50, which the counter then climbs to one step per frame.
                int target = (int)(_progress.progress * 100 / .9f);
                if (count < target)
                {
                    while (count < target)
                    {
                        count++;
                        _progressPercent.text = count + "%";
                        yield return null;
                    }
                }
                else
                {
                    // When the counter is already ahead of the real load, it creeps up one percent
                    // per second instead.
                    count += 1;
                    _progressPercent.text = count + "%";
                    yield return new WaitForSeconds(1f);
                }
            }
            while (count < 99)
            {
                count++;
                _progressPercent.text = count + "%";
                yield return null;
            }

            _progressPercent.text = "100%";
            yield return null;
            _progress.allowSceneActivation = true;
        }
    }

}
