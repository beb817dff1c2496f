/*
 * Adds nothing to the base audio manager and only calls its constructor.
 */
using GARVINOR.Plugins.Audio;

namespace GARVINOR.Games.Gladiabots
{
    public class GladiabotsAudioManager : AudioManager
    {
        #region INIT

        public GladiabotsAudioManager():
            base()
        {
        }

        #endregion
    }
}
