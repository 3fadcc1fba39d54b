/*
 * Slides textInfo horizontally through a fixed cycle of target x positions, holding each target
 * for its own number of seconds. Awake builds four Pair entries of x and time. On each Update2
 * call x moves a fifth of the remaining gap; for example, going from 0 toward -122, the first step
 * gives -24.4. GetDeltaTime counts the timer down. With _ResetAnimatioOnEnabled set, OnEnable
 * restarts the cycle at the first target.
 */
using UnityEngine;using System.Collections;using System.Collections.Generic;using System;using Assets.Main.src.app.model.user;using Assets.External_Assets.Utils;using Assets.Main.src.app.screens.shop;using DG.Tweening;namespace Assets.Main.src.app.components{public class SpecialOfferButtonScript : UpdateInEditor {
	
	

    public GameObject textInfo;
    private Pair[] pairs;
    private int m_Index;
    private float m_Time;


    private void Awake()
    {
        pairs = new Pair[]
        {
            new Pair(0, 2),
            new Pair(-122, 2),
            new Pair(-257, 5),
            new Pair(-387, 3),
        };
        m_Index = 0;
        m_Time = pairs[m_Index]._TimeToPosition;
    }
    
    public bool _ResetAnimatioOnEnabled;

    protected override void OnEnable()
    {
        if(_ResetAnimatioOnEnabled && pairs != null && pairs.Length > 0) { 
            m_Index = 0;
            m_Time = pairs[m_Index]._TimeToPosition;
        }
        base.OnEnable();
    }
    

    protected override void Update2()
    {
        if (pairs == null || pairs.Length == 0) { return; }

        var pair = pairs[m_Index];
        var pos = textInfo.transform.localPosition;
        pos.x += (pair._PositionX - pos.x) / 5;
        textInfo.transform.localPosition = pos;
       
        m_Time -= GetDeltaTime();
        if (m_Time < 0)
        {
            m_Index++;
            // When the last target's time runs out, the index wraps to 0 and x snaps to 130 before
            // easing back toward 0.
            if(m_Index >= pairs.Length)
            {
                m_Index = 0;
                textInfo.transform.localPosition =  new Vector3(130, 0, 0);
            }
            m_Time = pairs[m_Index]._TimeToPosition;
        }
    }

}
/// <summary>
/// Target x and hold time in seconds for one step of the cycle.
/// </summary>
class Pair
{
    public float _PositionX;
    public float _TimeToPosition;
    public Pair(float positionX, float timeToPosition)
    {
        _PositionX = positionX;
        _TimeToPosition = timeToPosition;
    }
}}
