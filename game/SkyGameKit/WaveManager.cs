using System;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// A wave of turns that begin together; it ends when all of them have ended.
    /// </summary>
    public class WaveManager : MonoBehaviour
    {
        [SerializeField] private TurnManager[] turns;

        private int turnsRunning;

        public event Action OnStartWave;
        public event Action OnEndWave;

        public void BeginWave()
        {
            turnsRunning = turns.Length;
            if (OnStartWave != null)
            {
                OnStartWave();
            }
            foreach (TurnManager turn in turns)
            {
                turn.StartTurn(this);
            }
        }

        public void OnTurnEnded()
        {
            turnsRunning--;
            if (turnsRunning == 0 && OnEndWave != null)
            {
                OnEndWave();
            }
        }
    }
}
