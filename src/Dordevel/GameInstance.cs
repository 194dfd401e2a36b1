/*
 * Scene-level singleton that finds the track, environment, collectibles and camera components
 * once, so other code can reach them through one instance. Awake searches the whole scene for most
 * of them but looks for the collectibles manager only among this object's children. The player is
 * found lazily on first access and searched again whenever the cached reference is null.
 */
using UnityEngine;
using Dordevel.Environments;
using Dordevel.Player;

namespace Dordevel
{
    public class GameInstance : Singleton<GameInstance>
    {
        PlayerController player;

        #region Properties
        
        public PlayerController Player
        {
            get
            {
                if (player == null)
                {
                    player = FindObjectOfType<PlayerController>();
                }
                return player;
            }
        }

        public EnvironmentsManager EnvironmentManager { get; private set; }

        public TrackManager TrackManager { get; private set; }

        public CollectiblesManager CollectiblesManager { get; private set; }
        public HungarCamera HungarCamera { get; private set; }

        public Camera MainCamera { get; private set; }


        #endregion

        #region Unity events

        protected override void Awake()
        {
            base.Awake();

            EnvironmentManager = FindObjectOfType<EnvironmentsManager>();
            TrackManager = FindObjectOfType<TrackManager>();
            CollectiblesManager = GetComponentInChildren<CollectiblesManager>();
            HungarCamera = FindObjectOfType<HungarCamera>();

            MainCamera = Camera.main;
        }

        #endregion
    } 
}
