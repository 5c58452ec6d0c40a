/*
 * Shows a loading window that loads a scene asynchronously and fills a progress bar, optionally
 * after a staged matchmaking screen. Show finds or creates the single instance, which survives the
 * load it starts. ShowWindow then either fills the team frames and reveals the other players one
 * by one in LoadTeamsCoroutine, or loads straight away. LoadScene stamps the start time,
 * LoadCoroutine starts the async load and ProgressCoroutine maps its progress onto the bar. The
 * window stays up until Hide is called; in matchmaking mode Hide first logs a battle_started event
 * with the elapsed load time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Default.Utils;
using Random = UnityEngine.Random;

namespace Default
{
    public class LoadLevel : MonoBehaviour
    {
        [SerializeField]
        private SlicedProgressBar loadingBar;
        [SerializeField]
        private GameObject bigLogo;
        [SerializeField]
        private GameObject matchmakingField;
        [SerializeField]
        private Image[] leftTeam;
        [SerializeField]
        private Image[] rightTeam;
        [SerializeField]
        private GameObject matchmakingText;

        /// <summary>
        /// Single shared window, set lazily by Init; Hide does nothing while it is null.
        /// </summary>
        private static LoadLevel instance;

        private AsyncOperation loading;
        private DateTime loadStarted;

        private string sceneName;
        private bool matchmaking = true;

        /// <summary>
        /// Reuses the known instance first, then one found in the scene, and only then instantiates
        /// the LoadLevel prefab from Resources.
        /// </summary>
        private static void Init()
        {
            if (instance != null)
                return;

            instance = FindObjectOfType<LoadLevel>();
            if (instance == null)
                instance = Instantiate<LoadLevel>(Resources.Load<LoadLevel>("LoadLevel"));
            // The window lives on through the scene load that it starts, to be hidden by the new scene.
            DontDestroyOnLoad(instance.gameObject);
        }

        public static void Show(string sceneName, bool matchmaking = false)
        {
            Init();
            instance.ShowWindow(sceneName, matchmaking);
        }

        private void ShowWindow(string sceneName, bool matchmaking = false)
        {
            this.matchmaking = matchmaking;
            this.sceneName = sceneName;

            gameObject.SetActive(true);
            // Stops every running tween before the scene changes; the false argument kills them
            // without completing them first.
            DOTween.KillAll(false);

            bigLogo.SetActive(!matchmaking);
            matchmakingField.SetActive(matchmaking);
            if (matchmaking)
                LoadTeams();
            else
                LoadScene();
        }

        public static void Hide()
        {
            if (instance != null)
                instance.SceneLoaded();
        }

        private void LoadTeams()
        {
            loadingBar.gameObject.SetActive(false);
            matchmakingText.gameObject.SetActive(true);
            for (int i = 0; i < leftTeam.Length; i++)
                leftTeam[i].gameObject.SetActive(false);
            for (int i = 0; i < rightTeam.Length; i++)
                rightTeam[i].gameObject.SetActive(false);

            // Stays -1 if no local teammate exists; team keys are never negative, so every unit
            // then goes to the right frames.
            int leftTeamIndex = -1;
            List<ValuePair<int, TeamsInfo.Teammate>> unitList = new List<ValuePair<int, TeamsInfo.Teammate>>();
            for (int i = 0; i < TeamsInfo.Teams.Count; i++)
            {
                for (int j = 0; j < TeamsInfo.Teams[i].Count; j++)
                {
                    if (TeamsInfo.Teams[i][j].IsLocal)
                    {
                        leftTeamIndex = i;
                        // The local player takes the first left frame, which is why
                        // LoadTeamsCoroutine starts its left count at 1.
                        leftTeam[0].sprite = TeamsInfo.Teams[i][j].unitParams.Unit.Icon;
                        leftTeam[0].GetComponentInChildren<Text>().text = TeamsInfo.Teams[i][j].unitParams.PlayerName;
                        leftTeam[0].gameObject.SetActive(true);
                    }
                    else
                        unitList.Add(new ValuePair<int, TeamsInfo.Teammate>(i, TeamsInfo.Teams[i][j]));
                }
            }
            StartCoroutine(LoadTeamsCoroutine(unitList, leftTeamIndex));
        }

        private IEnumerator LoadTeamsCoroutine(List<ValuePair<int, TeamsInfo.Teammate>> unitList, int leftTeamIndex)
        {
            // Holds the positions in unitList still to show; drawing from it at random shows each
            // unit exactly once, in random order.
            List<int> indexes = new List<int>();
            for (int i = 0; i < unitList.Count; i++)
                indexes.Add(i);

            int leftLoaded = 1;
            int rightLoaded = 0;
            while (indexes.Count > 0)
            {
                // Realtime waits ignore Time.timeScale. Each reveal waits 0.2 to 2 s and then 1 s,
                // so three units take 3.6 to 9 s before the load begins.
                yield return new WaitForSecondsRealtime(Random.Range(.2f, 2f));
                int index = indexes[Random.Range(0, indexes.Count)];
                bool left = unitList[index].Key == leftTeamIndex;
                Image frame = left ? leftTeam[leftLoaded] : rightTeam[rightLoaded];

                frame.sprite = unitList[index].Value.unitParams.Unit.Icon;
                frame.GetComponentInChildren<Text>().text = unitList[index].Value.unitParams.PlayerName;
                frame.gameObject.SetActive(true);

                if (left) leftLoaded++;
                else rightLoaded++;
                indexes.Remove(index);

                yield return new WaitForSecondsRealtime(1f);
            }
            yield return null;
            LoadScene();
        }

        private void LoadScene()
        {
            loadStarted = DateTime.Now;
            StartCoroutine(LoadCoroutine());
        }

        private IEnumerator LoadCoroutine()
        {
            loading = SceneManager.LoadSceneAsync(sceneName);
            yield return ProgressCoroutine();
        }

        private IEnumerator ProgressCoroutine()
        {
            loadingBar.gameObject.SetActive(true);
            matchmakingText.gameObject.SetActive(false);

            while (!loading.isDone)
            {
                // Progress of 0.9 or more is divided by 0.9, so 0.9 shows a full bar, while 0.45
                // shows 0.45.
                if (loading.progress >= 0.9f)
                    loadingBar.fillAmount = loading.progress / 0.9f;
                else
                    loadingBar.fillAmount = loading.progress;
                yield return null;
            }
            yield return loading;
        }

        /// <summary>
        /// Reports only in matchmaking mode; load_time runs from LoadScene, which comes after the
        /// reveals, to the Hide call.
        /// </summary>
        private void OnLevelLoaded()
        {
            if (!matchmaking)
                return;

            Amplitude
                .Instance
                .logEvent("battle_started",
                new Dictionary<string, object>
                    {
                        { "load_time", (float)(DateTime.Now - loadStarted).TotalSeconds },
                        { "map", Data.MapList.GetMap(LoadParams.MapId).Name}
                    });
        }

        /// <summary>
        /// Reached only through Hide, so the window stays visible after the load until the new
        /// scene hides it.
        /// </summary>
        private void SceneLoaded()
        {
            OnLevelLoaded();
            gameObject.SetActive(false);
        }
    }
}
