/*
 * Runs the start-up sequence and fills a progress bar step by step. Saved prefs and synchronized
 * time are initialised on separate frames, referrer user properties are set, the Facebook SDK is
 * started and three game-data loads are requested. Every step reports through InitStepEnd. Once
 * all five steps have reported, LoadHangar sets up player data, save updates and purchases, then
 * opens the menu or the tutorial intro.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using DG.Tweening;
using Facebook.Unity;
using PlayerInfo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Default.Utils;

namespace Default
{
    public class LoadSceneManager : MonoBehaviour
    {
        [SerializeField] private SlicedProgressBar progressBar;

        /// <summary>
        /// Must match the number of InitStepEnd calls reached from Start: two direct calls and
        /// three load callbacks.
        /// </summary>
        private const int initsCountMax = 5;
        private int initsCount = 0;

        private IEnumerator Start()
        {
            progressBar.fillAmount = 0;
            yield return null;

            Dordevel.SavePrefs.Init();
            InitStepEnd();
            yield return null;

            SynchronizedTime.Init();
            InitStepEnd();
            yield return null;

            SetTrafficParametr();

            FB.Init();
            WeaponList.LoadFromGD(InitStepEnd);
            UnitsInfo.LoadFromGD(InitStepEnd);
            CaseList.LoadFromGD(InitStepEnd);
        }

        private void InitStepEnd()
        {
            initsCount++;
            // For example, after three steps the bar shows 3 / 5 = 0.6.
            progressBar.fillAmount = (float)initsCount / initsCountMax;
            if (initsCount >= initsCountMax)
                LoadHangar();
        }

        private void LoadHangar()
        {
            Debug.Log("Load Next Scene");
            PlayerInfoInitializer.Init();

            Default.Updates.UpdateLauncher.Check();

            DOTween.KillAll(false);

            Hangar.Purchases.PurchasesManager.Init();

            if(Game.TutorialIntroController.IsComplete)
                SceneManager.LoadScene("Menu_scene");
            else
                Game.TutorialIntroController.Show();
        }

        public static void SetTrafficParametr()
        {
            var receiver = new Dordevel.ReferrerReceiver.ReferrerReceiver();
            Amplitude.Instance.setUserProperty("Referrer_Type", receiver.GetTypeReferrer);
            Amplitude.Instance.setUserProperty("Referrer_String", receiver.GetFullReferrerString);
        }
    }
}
