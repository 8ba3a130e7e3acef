using System;

namespace TubecastUI
{
    public static class Settings
    {
        /// <summary>
        /// Id of the tutorial video that UCTutorial opens. No file of the app holds its value, so
        /// it stays empty until the app sets it.
        /// </summary>
        public static String IDVIDEO_TUTORIAL = String.Empty;
    }
}
