/*
 * Keeps a static registry of shadow objects, one player shadow and a list of enemy shadows, so a
 * setting can show or hide them all at once and store the choice in game data. Each shadow
 * registers in Awake and unregisters in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SpitNRun
{
    public class Shadow : MonoBehaviour
    {
        public bool isPlayer;

        static List<Shadow> _allEnemyShadows = new List<Shadow>();
        /// <summary>
        /// Holds whichever player shadow woke last; destroying any player shadow clears it.
        /// </summary>
        static Shadow _playerShadow = null;

        void Awake()
        {
            if (isPlayer)
            {
                _playerShadow = this;
            }
            else
            {
                _allEnemyShadows.Add(this);
            }
        }

        public static void showEnemyShadows(bool show)
        {
            // Reaches only shadows whose Awake has run; objects inactive from the start never
            // registered.
            foreach (Shadow s in _allEnemyShadows)
            {
                s.gameObject.SetActive(show);
            }
            GameManager.gameData.showShadowEnemy = show;
        }

        public static void showPlayerShadow(bool show)
        {
            // Unity's implicit check also treats an already destroyed shadow as missing.
            if (_playerShadow)
            {
                _playerShadow.gameObject.SetActive(show);
            }
            GameManager.gameData.showShadowPlayer = show;
        }

        void OnDestroy()
        {
            if (isPlayer)
            {
                _playerShadow = null;
            }
            else
            {
                _allEnemyShadows.Remove(this);
            }
        }
    }
}
