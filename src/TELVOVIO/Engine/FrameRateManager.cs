namespace TELVOVIO.Engine
{
    using UnityEngine;
    using System;
    using System.Collections.Generic;

    public class FrameRateManager : Singleton<FrameRateManager>
    {
        public int _minFPS;
        [Range(-1, 120)]
        public int targetFrameRate = 60;
        public List<float> _lastFPSList = new List<float>();
        public int _iTrackFPSCount = 5;
        public float averageFPS;
        public bool autoUpdate;

        void Start()
        {
            _minFPS = targetFrameRate;
            Application.targetFrameRate = _minFPS;
        }

        public void OnUpdate()
        {
            // A deltaTime of zero would put Infinity into the average.
            _lastFPSList.Add(1/Time.deltaTime);
            
            // Keeps only the last _iTrackFPSCount samples, giving a sliding average.
            if (_lastFPSList.Count > _iTrackFPSCount)
            {
                _lastFPSList.RemoveAt(0);
            }

            //Calcule de la moyenne du dernier FPS
            averageFPS = 0;
            foreach (var fps in _lastFPSList)
            {
                averageFPS += fps;
            }

            // The list always holds at least the sample just added, so Count is never zero here.
            averageFPS = averageFPS / _lastFPSList.Count;
        
            // Below three quarters of the current target (45 at 60) it drops to 30, otherwise 60;
            // at 30 a steady 30 passes the bar, so the rate goes back up after a spike.
            // targetFrameRate is ignored after Start.
            if (averageFPS < Application.targetFrameRate * 0.75f)
            {
                _minFPS = 30;
                Application.targetFrameRate = 30;
            }
            else
            {
                Application.targetFrameRate = 60;
            }        
        }

        void Update()
        {
            if(autoUpdate)
            {
                OnUpdate();
            }
        }
    }
}
