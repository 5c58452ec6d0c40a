using Dordevel;
using UnityEngine.SceneManagement;

namespace Game
{
    /// <summary>
    /// The intro tutorial of the first launch. Its scene saves 1 under savePref once the player has
    /// gone through it.
    /// </summary>
    public static class TutorialIntroController
    {
        private const string savePref = "TutorialIntro_complete";
        private const string sceneName = "TutorialIntro_scene";

        public static bool IsComplete
        {
            get { return SavePrefs.GetInt(savePref) == 1; }
        }

        public static void Show()
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
