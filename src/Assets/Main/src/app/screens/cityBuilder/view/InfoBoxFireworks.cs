/*
 * Info box for a fireworks building that edits two timings with sliders. FirstSetOnChange loads
 * the interval and synchronization values from the VO into the sliders. Each RefreshView then
 * writes the slider values back to the VO, with the delay clamped so it never exceeds the
 * interval.
 */
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.custom;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.storage;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.view
{
    public class InfoBoxFireworks : AInfoBoxBuilding
    {
        public Slider _FireworksSlider;
        public Text _FireworksSliderText;

        public Slider _FireworksTimeSlider;
        public Text _FireworksTimeSliderText;

        protected override void FirstSetOnChange()
        {
            // The interval slider is set first because its value becomes the delay slider's
            // maximum.
            _FireworksTimeSlider.value = m_FireworksBuildingVO.TimeInterval;

            _FireworksSlider.maxValue = _FireworksTimeSlider.value;
            _FireworksSlider.value = m_FireworksBuildingVO.Synchronization;

            // A stored delay larger than the interval is cut down to the interval.
            if (_FireworksSlider.value > _FireworksTimeSlider.value)
            {
                _FireworksSlider.value = _FireworksTimeSlider.value;
            }
        }
        
        protected override void RefreshView()
        {
            _FireworksSlider.gameObject.SetActive(true);
            _FireworksTimeSlider.gameObject.SetActive(true);

            // The cap is applied again on every refresh, since the interval slider may have
            // changed; for example interval 5 with delay 8 leaves a delay of 5.
            _FireworksSlider.maxValue = _FireworksTimeSlider.value;

            if (_FireworksSlider.value > _FireworksTimeSlider.value)
            {
                _FireworksSlider.value = _FireworksTimeSlider.value;
            }

            // Slider values are truncated to int when they are stored back into the VO.
            m_FireworksBuildingVO.Synchronization = (int)_FireworksSlider.value;
            m_FireworksBuildingVO.TimeInterval = (int)_FireworksTimeSlider.value;

            // The delay slider is labelled DELAY and the interval slider SPEED, both in seconds.
            _FireworksSliderText.text = "DELAY:" + _FireworksSlider.value + " s";
            _FireworksTimeSliderText.text = "SPEED:" + _FireworksTimeSlider.value + " s";

            
            base.RefreshView();
        }
    }
}
