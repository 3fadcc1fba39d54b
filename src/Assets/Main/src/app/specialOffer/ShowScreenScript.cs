/*
 * Builds an inspector-visible list of every ScreenView subclass found by reflection, each paired
 * with its path id from ScreenHolder, so any screen can be opened from that list. The list is
 * rebuilt on Awake, OnEnable and OnValidate, and an entry's ShowScreen asks ScreenHolder to show
 * its type after a 0.3 second callback delay.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.screens;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Main.src.app.specialOffer
{
    public class ShowScreenScript : MonoBehaviour
    {
        public Type ScreenID = typeof(Choose3View);
        public List<Screens> AllScreens = new List<Screens>();
        
        private void Awake()
        {
            RefreshScreenIds();
        }

        private void OnValidate()
        {
            RefreshScreenIds();
        }

        private void OnEnable()
        {
            RefreshScreenIds();
        }

        public void RefreshScreenIds()
        {
            // Clearing first keeps repeated refreshes from piling up duplicate entries.
            AllScreens.Clear();
            
            foreach (var screenType in ReflectionHelpers.GetAllDerivedTypes(typeof(ScreenView)))
            {
                AllScreens.Add(new Screens(screenType));
            }
        }

        [Serializable]
        public class Screens
        {
            public string Path;
            public Type ScreenId;

            public Screens(Type screenId)
            {
                Path = ScreenHolder.GetPathId(screenId);
                ScreenId = screenId;
            }

            public void ShowScreen()
            {
                // Showing is deferred through CallBackManager, and ScreenHolder.Instance is read
                // only when the callback fires.
                CallBackManager.Instance.AddCallBack(0.3f, () =>
                {
                    ScreenHolder.Instance.ShowScreen(ScreenId);
                }, 0);
            }
        }
    }
}
