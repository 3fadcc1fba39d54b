/*
 * Drives a scrolling, zoomable city view: a 0..1 zoom value sets the ScrollRect scale and each
 * layer's scale and height, and the scroll position shifts the parallax layers. The scene also
 * lets the user select buildings and drag them between building layers. Update runs most of this
 * each frame: it reads wheel and pinch zoom, moves the dragged building to the nearest layer under
 * the pointer, computes edge auto-scroll, steps the zoom and position animations, and redraws once
 * when zoom changed. Building input arrives through per-building signals wired in AddBuilding and
 * filtered by the view mode. A drag starts only on the already selected building and ends in
 * UpBuilding, which clamps it inside the layer and writes positions back. Depth inside a layer is
 * local z, stepped by 0.001 down from the layer dimension's maximum.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.view;
using Assets.Main.src.app.utils;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CityBuilderScene : MonoBehaviour, IInspectable {


    /// <summary>
    /// VIEW ignores all building input. PREVIEW_BUILDING accepts input only for the currently
    /// selected building, ignores clicks on empty space, and makes ViewMode turn off the colliders
    /// of every listed building.
    /// </summary>
    public enum ViewModeType {
        NORMAL = 0,
        VIEW = 1,
        PREVIEW_BUILDING = 2
    }

    /// <summary>
    /// VIEW lets the ScrollRect pan and the empty-space catcher receive clicks. BUILDING freezes
    /// both while a building is dragged.
    /// </summary>
    public enum ScrollType {
        VIEW = 0,
        BUILDING = 1
    }

    [Range(0.0f, 1.0f)]
    public float _GlobalZoom = 1;
    public BuildingPositionEngine _BuildingPositionEngine;
    private ScrollType m_ScrollType;

    /// <summary>
    /// Target auto-scroll step per frame, set while a dragged building nears the screen edge.
    /// RefreshContainerAutoMove eases toward it.
    /// </summary>
    private Vector2 m_Move = Vector2.zero;
    public List<LayerBuilding> _Layers;
    public List<LayerParallax> _ParallaxLayers;
    public List<Building> _Building;

    public GameObject _GuiLayer;
    public CameraZoom _CameraZoom;
    public GameObject _MouseDownPlace;
    public ScrollRect _ScrollRect;
    public RectTransform _RectScroller;
    /// <summary>
    /// Replaced in Awake by one entry per layer id. Each entry gives the z range used for ordering
    /// buildings of that id.
    /// </summary>
    public List<LayerDimension> m_LayerDimension = new List<LayerDimension>();

    /// <summary>
    /// Building layers followed by parallax layers. The zoom loop and the parallax loop both walk
    /// this list.
    /// </summary>
    private List<LayerParallax> m_AllLayers = new List<LayerParallax>();

    private Building m_CurrentSelected;
    /// <summary>
    /// Building being dragged. It is non-null from TryToMove until UpBuilding.
    /// </summary>
    private Building m_Moving;
    /// <summary>
    /// World-space offset from the pointer to the building at drag start, so the building keeps its
    /// grip point instead of jumping to the pointer.
    /// </summary>
    private Vector3 m_MovingOffset;
    /// <summary>
    /// Set whenever zoom changes during a frame. The end of Update consumes it and calls RedrawView
    /// once.
    /// </summary>
    private bool m_RefreshZoom = false;
    private bool m_EnableUserScroll = true;
    private bool m_EnableUserMovingBuilding = true;
    /// <summary>
    /// Scale used at _GlobalZoom 0. SetView overwrites it, and Awake passes 0.5.
    /// </summary>
    private float m_GlobalZoomMinimum = CameraZoom.MIN_GLOBAL_ZOOM;
    public Vector2 _ViewPortSize = new Vector2(400, 400);
    private bool m_IsMoving = false;

    /// <summary>
    /// Dispatched by Update on the first frame where IsMoving turns from true to false.
    /// </summary>
    public Signal UNSELECTED = new Signal();
    public Signal SET_POSITION = new Signal();

    /// <summary>
    /// Canvas pointer position at drag start. Update uses the distance and direction from it to
    /// drive edge scrolling.
    /// </summary>
    private Vector2 m_MovingStartPosition;
    ViewModeType m_ViewMode = ViewModeType.NORMAL;


    /// <summary>
    /// Result of CanDeploy: the building's half width crosses the layer's left bound or right
    /// bound, or it fits.
    /// </summary>
    enum DeployState { REJECT_LEFT, REJECT_RIGHT, ALLOWED }

    /// <summary>
    /// Reads the x scale of this object's own transform, which ShowBuilding resets to one. Zoom
    /// scaling is applied to the ScrollRect transform instead.
    /// </summary>
    public float GetScale() {
        return gameObject.transform.localScale.x;
    }

    /// <summary>
    /// Sizes the scroll content, sets the scale used at zoom 0, resets zoom to 1 and jumps the
    /// content to the origin.
    /// </summary>
    public void SetView(Vector2 viewPort, float maximumZoom) {
        _ScrollRect.content.sizeDelta = viewPort;
        m_GlobalZoomMinimum = maximumZoom;
        _GlobalZoom = 1;
        SetViewPort(Vector2.zero);
    }

    /// <summary>
    /// The delta is not needed because RefreshParalax reads anchoredPosition directly.
    /// </summary>
    private void ScrollChanged(Vector2 changePosition) {
        RedrawView();
    }

    void Awake() {


        m_LayerDimension = new List<LayerDimension>();
        m_LayerDimension.Add(new LayerDimension(LayerDimension.LayerID.DECORATION, 0));
        m_LayerDimension.Add(new LayerDimension(LayerDimension.LayerID.BUILDING, 1));

        m_AllLayers = new List<LayerParallax>();
        // Cast requires each LayerBuilding to be a LayerParallax. The building layers keep their
        // indices at the front of the combined list.
        m_AllLayers = _Layers.Cast<LayerParallax>().ToList().Concat(_ParallaxLayers).ToList();

        m_AllLayers.OrderByDescending(x => x._OrderingZ);
        // Initial view uses the inspector _ViewPortSize and a scale of 0.5 at zoom 0.
        SetView(_ViewPortSize, 0.5f);
        _ScrollRect.onValueChanged.AddListener(ScrollChanged);

    }

    // Use this for initialization
    public void Start() {
        // A press on the background catcher goes to ClickToEmptySpace, which clears the selection.
        _MouseDownPlace.GetComponent<SaveMouseDown>().DOWN.AddListener(ClickToEmptySpace);
        SwitchScrollMode(ScrollType.VIEW);
    }

    //FUNCION PARA MOSTRAR UN EDIFICIO EN PANTALLA
    public Building ShowBuilding(Building building, bool defaultView = false) {
        if (defaultView) {
            // The zoom set here is overwritten just below. Its remaining effect is the jump to the
            // origin, which becomes the start point of the animation.
            SetDefaultView();
        }

        gameObject.transform.localScale = Vector3.one;
        _GlobalZoom = 1;
        RefreshGlobalZoom();
        var positionAtMiddle = building.transform.position;
        positionAtMiddle.y += building._RectTransform.sizeDelta.y / 2 * CanvasScalerCustom.Instance._CanvasScaleY;
        var positionToMove = _ScrollRect.content.transform.InverseTransformPoint(positionAtMiddle) * -1;
        AnimatePosition(positionToMove);


        return building;
    }

    /// <summary>
    /// Zoom tween state: start value, goal and elapsed time against total time. Update advances it
    /// each frame.
    /// </summary>
    private float m_AnimationZoomCurrentTime = 0;
    private float m_AnimationZoomTotalTime = 0;
    private float m_AnimationCurrentZoom = 0;
    private float m_AnimationGoalZoom = 0;

    private float m_AnimationPositionCurrentTime = 0;
    private float m_AnimationPositionTotalTime = 0;
    private Vector2 m_AnimationCurrentPosition = Vector2.zero;
    private Vector2 m_AnimationGoalPosition = Vector2.zero;


    /// <summary>
    /// Each flag stays false while Update is still stepping that animation.
    /// </summary>
    private bool m_AnimatingZoomCompleted = true;
    private bool m_AnimatingPositionCompleted = true;

    [ShowAsButton]
    public void AnimatePositionTest() {
        AnimatePosition(_PositionToMove);
    }

    [ShowAsButton]
    public void AnimateZoomTest() {
        AnimateZoom(_ZoomToAnimation, 1.0f);
    }

    /// <summary>
    /// Starts from the current _GlobalZoom. Calling it mid-animation restarts from wherever the
    /// zoom is now.
    /// </summary>
    public void AnimateZoom(float zoom, float time = 1.0f) {
        m_AnimatingZoomCompleted = false;
        m_AnimationZoomCurrentTime = 0;
        m_AnimationZoomTotalTime = time;
        m_AnimationCurrentZoom = _GlobalZoom;
        m_AnimationGoalZoom = zoom;
    }

    /// <summary>
    /// The duration is fixed at one second. Update disables the ScrollRect until the animation
    /// ends, so drag input cannot fight it.
    /// </summary>
    public void AnimatePosition(Vector2 positionToMove) {
        m_AnimatingPositionCompleted = false;
        m_AnimationPositionCurrentTime = 0;
        m_AnimationPositionTotalTime = 1.0f;
        m_AnimationCurrentPosition = _ScrollRect.content.anchoredPosition;
        m_AnimationGoalPosition = positionToMove;
    }

    public void SetDefaultView() {
        _GlobalZoom = 0.9f;
        SetViewPort(Vector2.zero);
    }

    /// <summary>
    /// StopMovement clears inertia, so the ScrollRect does not keep sliding after the jump.
    /// </summary>
    void SetViewPort(Vector2 pos) {
        _ScrollRect.StopMovement();
        _ScrollRect.content.anchoredPosition = pos;
    }

    public float _ZoomToAnimation = 0.5f;
    private Vector2 _MoveXAnimation = Vector2.zero;

    /// <summary>
    /// Eases toward m_Move by closing a fifth of the gap each frame. Example: with m_Move (10,0)
    /// from rest the step goes 2, 3.6, 4.88 and so on. When m_Move returns to zero it decays the
    /// same way, so scrolling glides to a stop.
    /// </summary>
    void RefreshContainerAutoMove() {
        _MoveXAnimation += (m_Move - _MoveXAnimation) / 5;
        var pos = _ScrollRect.content.anchoredPosition;
        pos += _MoveXAnimation;
        _ScrollRect.content.anchoredPosition = pos;
    }

    public void AddGraphicsGuiLayer(GameObject graphics) {
        // worldPositionStays false keeps the local transform, so the graphics take on the GUI
        // layer's scale.
        graphics.transform.SetParent(_GuiLayer.transform, false);
    }

    public void RemoveGraphicsGuiLayer(GameObject graphics) {
        // Detaches to the scene root without destroying the object.
        graphics.transform.SetParent(null);
    }

    /// <summary>
    /// Picks a building layer with room. First each layer gets a fill factor: the sum of the widths
    /// of all its buildings divided by the layer width. A zero-width layer gives Infinity or NaN,
    /// which never passes the test below. Then about ten passes raise a tolerance diff by 0.1.
    /// Layer i qualifies when fill ≤ 0.5 − 0.1·i + diff, and the engine is then asked for a spot
    /// among same-dimension buildings. Example: fills [0.7, 0.2] at diff 0 give thresholds 0.5 and
    /// 0.4, so layer 1 is tried.
    /// </summary>
    public NewPositionToDeploy GetNewPositionToDeplDeploy(LayerDimension.LayerID layerDimensionId, float buildingWidth) {


        var factors = new List<float>();

        for (int layerIndex = 0; layerIndex < _Layers.Count; layerIndex++) {
            var currentLayer = _Layers[layerIndex];
            var buildings = GetBuildingsByLayerIndex(layerIndex);
            var dimensionLeft = currentLayer._DimensionLeft.transform.localPosition.x;
            var dimensionRight = currentLayer._DimensionRight.transform.localPosition.x;

            var width = dimensionRight - dimensionLeft;

            factors.Add(buildings.Sum(b => b.Width()) / width);
        }


        for (float diff = 0; diff < 1; diff += 0.1f) {
            float factor = 0;
            for (int layerIndex = 0; layerIndex < _Layers.Count; layerIndex++) {

                var diffFromLayer = 0.5f - (layerIndex * 0.1f);
                factor = diffFromLayer + diff;

                if (factors[layerIndex] <= factor) {
                    var currentLayer = _Layers[layerIndex];
                    var buildings = GetBuildingsByLayerIndex(layerIndex).FindAll(x => x._LayerDimenstion == layerDimensionId);
                    var dimensionLeft = currentLayer._DimensionLeft.transform.localPosition.x;
                    var dimensionRight = currentLayer._DimensionRight.transform.localPosition.x;

                    PositionToBuilding PositionToBuilding = _BuildingPositionEngine.BestPositionToBuild(buildingWidth, dimensionLeft, dimensionRight, buildings.Cast<BuildingObject>().ToList());

                    if (PositionToBuilding._CanBuild) {
                        return new NewPositionToDeploy { _CanDeploy = true, _LayerIndex = layerIndex, _OrderInLayer = 0, _LocalPositionX = PositionToBuilding._PositionX };
                    }
                }
            }
        }
        // No layer produced a spot at any tolerance.
        return new NewPositionToDeploy { _CanDeploy = false, _LayerIndex = 0, _OrderInLayer = 0, _LocalPositionX = 0 };
    }

    /// <summary>
    /// Ignores duplicates. It wires the four input signals, parents the building to the layer at
    /// _LayerIndex, and uses _OrderInLayer as local z. It then lets the building order itself
    /// within its dimension's z range.
    /// </summary>
    public void AddBuilding(Building building) {
        if (!_Building.Contains(building)) {
            _Building.Add(building);
            building.CLICK_THIS.AddListener(ClickOnBuilding);
            building.HOLD_THIS.AddListener(HoldBuilding);
            building.UP_THIS.AddListener(UpBuilding);
            building.DOWN_THIS.AddListener(DownBuilding);

            var currentLayer = _Layers[building._LayerIndex];
            building.transform.SetParent(currentLayer.transform);
            building.transform.localPosition = new Vector3(building._LocalPositionX, 0, (building._OrderInLayer));
            building.SetPositionX(building._LocalPositionX, false);

            building.transform.localScale = Vector3.one;

            var layerDimenstion = m_LayerDimension.Find(x => x._LayerDimenstionId == building._LayerDimenstion);

            building.OrderingInWorld(layerDimenstion._MinimumZ, layerDimenstion._MaximumZ);
        }
    }

    /// <summary>
    /// Clears the selection and unhooks the signals before destroying, so no listener remains on
    /// the destroyed object.
    /// </summary>
    public void RemoveBuilding(Building building) {
        if (m_CurrentSelected == building)
            m_CurrentSelected = null;

        building.CLICK_THIS.RemoveListener(ClickOnBuilding);
        building.HOLD_THIS.RemoveListener(HoldBuilding);
        building.UP_THIS.RemoveListener(UpBuilding);
        building.DOWN_THIS.RemoveListener(DownBuilding);

        _Building.Remove(building);

        ObjectExtensions.DestroySave(building.gameObject);
    }

    public void UnSelectCurrentBuilding() {
        if (m_CurrentSelected != null) {
            m_CurrentSelected.SetSelected(false);
        }
        m_CurrentSelected = null;
    }

    /// <summary>
    /// Does not deselect the previous building; the callers call UnSelectCurrentBuilding first.
    /// SetTopOrdering brings the building in front of its layer.
    /// </summary>
    public Building SelectBuilding(Building building) {
        m_CurrentSelected = building;
        m_CurrentSelected.SetSelected(true);
        SetTopOrdering(building);

        return building;
    }

    /// <summary>
    /// Spawns the build particle in the building's layer at the building's local position.
    /// </summary>
    public Building AnimateBuilding(Building building) {
        building.AnimateBuilding();
        var particle = LoadResourcesCache.Instance.LoadAndInit<ParticleSystem>(BuildingFactory.PrefabBuildingParticle);
        particle.transform.SetParent(_Layers[building._LayerIndex].gameObject.transform, false);
        particle.transform.localPosition = building.transform.localPosition;
        return building;
    }
    public Building AnimateUpgrade(Building building) {
        building.AnimateUpgrade();

        return building;
    }

    /// <summary>
    /// The front is the smallest _OrderInLayer, so the building is placed 0.001 below it. If that
    /// falls under the dimension's minimum, the layer is renumbered down from the maximum and the
    /// building goes one step below the result. Example with a range of 0..1 and orders {0.3,
    /// 0.0005}: the candidate −0.0005 is too low, so renumbering assigns 1 and 0.999 and returns
    /// 0.998, and the building gets 0.997.
    /// </summary>
    void SetTopOrdering(Building building) {
        var order = GetTopOrderInLayer(building._LayerIndex, building._LayerDimenstion);
        var newOrder = order - 0.001f;
        var layerDimenstion = m_LayerDimension.Find(x => x._LayerDimenstionId == building._LayerDimenstion);
        if (newOrder < layerDimenstion._MinimumZ) {
            newOrder = RefreshOrdering(layerDimenstion._LayerDimenstionId, building._LayerIndex) - 0.001f;
        }

        building._OrderInLayer = newOrder;
        building.transform.localPosition = new Vector3(building.transform.localPosition.x, building.transform.localPosition.y, building._OrderInLayer);
    }

    /// <summary>
    /// Keeps the relative order by sorting descending and assigning max, max−0.001 and so on. It
    /// returns the next free value, one step below the last assigned. An empty layer returns
    /// _MaximumZ.
    /// </summary>
    private float RefreshOrdering(LayerDimension.LayerID layerDimensionId, int layerIndex) {
        var layerDimension = m_LayerDimension.Find(x => x._LayerDimenstionId == layerDimensionId);
        float current = layerDimension._MaximumZ;

        var buildings = GetBuildingsByLayerIndex(layerIndex).FindAll(x => x._LayerDimenstion == layerDimensionId).OrderByDescending(x => x._OrderInLayer).ToList();
        for (int i = 0; i < buildings.Count; i++) {
            var build = buildings[i];
            build._OrderInLayer = current;
            build.transform.localPosition = new Vector3(build.transform.localPosition.x, build.transform.localPosition.y, current);

            current -= 0.001f;
        }

        return current;
    }

    /// <summary>
    /// Returns the smallest order among the matching buildings, or 0 when there are none.
    /// </summary>
    public float GetTopOrderInLayer(int layerIndex, LayerDimension.LayerID layerId) {
        var Buildings = GetBuildingsByLayerIndex(layerIndex).FindAll(x => x._LayerDimenstion == layerId).OrderBy(x => x._OrderInLayer).ToList();
        if (Buildings.Any()) {
            return Buildings[0]._OrderInLayer;
        }

        return 0;
    }

    void ClickToEmptySpace() {
        // In preview mode background clicks keep the previewed building selected.
        if (m_ViewMode == ViewModeType.PREVIEW_BUILDING) return;
        UnSelectCurrentBuilding();
        SwitchScrollMode(ScrollType.VIEW);
    }

    /// <summary>
    /// The sound plays only when the selection changes. Clicking the selected building again still
    /// reruns SetTopOrdering.
    /// </summary>
    void ClickOnBuilding(Building building) {
        if (m_ViewMode == ViewModeType.VIEW) return;
        if (m_ViewMode == ViewModeType.PREVIEW_BUILDING && CurrentSelected() != building) {
            return;
        }

        if (m_CurrentSelected != building) {
            SoundManager.PlaySFX(Assets.External_Assets.Utils.Randomizer.RandomObject<AudioClip>(SoundModel.Instance.BuildingCity.BuildingClick2), false);
        }
        UnSelectCurrentBuilding();
        SelectBuilding(building);
    }

    /// <summary>
    /// A press starts a drag only on the already selected building, because TryToMove checks it. A
    /// first press on another building does nothing here; the click then selects it.
    /// </summary>
    void DownBuilding(Building building) {
        if (m_ViewMode == ViewModeType.VIEW) return;

        if (m_ViewMode == ViewModeType.PREVIEW_BUILDING && CurrentSelected() != building) {
            return;
        }
        TryToMove(building);
    }

    public Vector2 _PositionToMove;

    /// <summary>
    /// Ends a drag. It fades the shadow, emits a particle as wide as the building and clamps the
    /// building inside its layer. It then writes every building's current x in that layer back into
    /// _LocalPositionX and _BuildingVo, since the smart move may have shifted neighbours. The
    /// scroll mode returns to VIEW even when nothing was dragged.
    /// </summary>
    void UpBuilding(Building aBuilding) {
        if (m_ViewMode == ViewModeType.VIEW) return;

        if (m_Moving != null) {

            m_Moving.AnimationBuildingStopDrag();
            // SetTarget lets DOTween.Kill in TryToMove cancel this fade when a new drag starts, so
            // OnComplete cannot hide the shadow mid-drag.
            _BuildingDragShawdow.DOColor(new Color(1, 1, 1, 0), 0.5f).SetTarget(_BuildingDragShawdow).OnComplete(() => {
                _BuildingDragShawdow.gameObject.SetActive(false);
            });

            var particle = LoadResourcesCache.Instance.LoadAndInit<ParticleSystem>(BuildingFactory.PrefabBuildingParticle);
            particle.transform.SetParent(_Layers[m_Moving._LayerIndex].gameObject.transform, false);
            particle.transform.localPosition = m_Moving.transform.localPosition;
            var shap = particle.shape;
            shap.scale = new Vector3(m_Moving.Width(), 133, 1);
            AlignBuildingOnStopMoving(m_Moving);

            _BuildingPositionEngine.StopSmartMove();

            // Uses the transform x as it stands after the clamp above.
            m_Moving._LocalPositionX = m_Moving.transform.localPosition.x;
            var buildings = GetBuildingsByLayerIndex(m_Moving._LayerIndex);
            for (int i = 0; i < buildings.Count; i++) {
                buildings[i]._LocalPositionX = buildings[i]._BuildingVo.LocalPositionX = buildings[i].PositionX();
            }

            SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.BuildingPutDown, false);
            m_IsMoving = false;

        }

        m_Moving = null;
        SwitchScrollMode(ScrollType.VIEW);
    }

    /// <summary>
    /// Only the selected building, and not one already being dragged, can start a drag. The pickup
    /// sound plays only on the first pickup until a drop resets m_IsMoving.
    /// </summary>
    bool TryToMove(Building obj) {

        if (obj == m_CurrentSelected && m_Moving != obj) {
            m_Moving = obj;
            m_MovingOffset = m_Moving.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            m_MovingStartPosition = CanvasScalerCustom.Instance.GetMousePostion();

            m_Moving.AnimationBuildingStartDrag();

            // Passes false so engine defaults are not reset at drag start. Update passes true when
            // the layer changes.
            SetSmartMoving(m_Moving, false);
            DOTween.Kill(_BuildingDragShawdow);
            _BuildingDragShawdow.gameObject.SetActive(true);

            _BuildingDragShawdow.transform.SetParent(m_Moving.transform.parent);
            _BuildingDragShawdow.DOColor(new Color(1, 1, 1, 1), 0.5f);
            // The shadow is 30 units wider than the building.
            _BuildingDragShawdow.size = new Vector2(m_CurrentSelected.Width() + 30, _BuildingDragShawdow.size.y);

            SwitchScrollMode(ScrollType.BUILDING);
            if (!m_IsMoving) {
                m_IsMoving = true;
                SoundManager.PlaySFX(SoundModel.Instance.BuildingCity.BuildingPickUp, false);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The engine gets the layer's local bounds and the buildings of the same dimension in that
    /// layer, including the moving one.
    /// </summary>
    private void SetSmartMoving(Building moving, bool setToLastDefaults) {
        if (setToLastDefaults) {
            _BuildingPositionEngine.SetBuildingsPositionToDefault();
        }
        var layer = _Layers[moving._LayerIndex];
        var buildings = GetBuildingsByLayerIndex(moving._LayerIndex).FindAll(x => x._LayerDimenstion == moving._LayerDimenstion);
        var dimensionLeft = layer._DimensionLeft.transform.localPosition.x;
        var dimensionRight = layer._DimensionRight.transform.localPosition.x;
        _BuildingPositionEngine.StartSmartMove(dimensionLeft, dimensionRight, moving, buildings.Cast<BuildingObject>().ToList());
    }

    /// <summary>
    /// A long press selects and starts the drag in one step. A plain press needs a prior selection.
    /// </summary>
    void HoldBuilding(Building building) {
        if (m_ViewMode == ViewModeType.VIEW) return;
        if (m_ViewMode == ViewModeType.PREVIEW_BUILDING && CurrentSelected() != building) {
            return;
        }


        UnSelectCurrentBuilding();
        SelectBuilding(building);
        TryToMove(building);
    }

    /// <summary>
    /// Half the world width is lossy x scale × Width × 0.5. Example: a left bound at x −5, width
    /// 200 and scale 0.01 give a half width of 1, so the building is placed at x −4. ALLOWED
    /// positions are left untouched.
    /// </summary>
    void AlignBuildingOnStopMoving(Building aBuilding) {
        var state = CanDeploy(aBuilding);
        float buildingNewScale = aBuilding.transform.lossyScale.x * aBuilding.Width() * 0.5f;
        if (state == DeployState.REJECT_LEFT) {
            var position = aBuilding.transform.position;
            position.x = _Layers[aBuilding._LayerIndex]._DimensionLeft.transform.position.x + buildingNewScale;
            aBuilding.transform.position = position;
            aBuilding.SetDeployState(true);
        }

        if (state == DeployState.REJECT_RIGHT) {
            var position = aBuilding.transform.position;
            position.x = _Layers[aBuilding._LayerIndex]._DimensionRight.transform.position.x - buildingNewScale;
            aBuilding.transform.position = position;
            aBuilding.SetDeployState(true);
        }
    }

    /// <summary>
    /// Does nothing when the mode is unchanged.
    /// </summary>
    void SwitchScrollMode(ScrollType type) {
        if (m_ScrollType != type) {
            if (type == ScrollType.VIEW) {
                _MouseDownPlace.SetActive(true);
                _ScrollRect.horizontal = true;
                _ScrollRect.vertical = true;
            }

            if (type == ScrollType.BUILDING) {
                _MouseDownPlace.SetActive(false);
                _ScrollRect.horizontal = false;
                _ScrollRect.vertical = false;
            }
            m_ScrollType = type;
        }
    }


    /// <summary>
    /// Redraws live when inspector values change, unless user scrolling is turned off.
    /// </summary>
    void OnValidate() {
        if (m_EnableUserScroll) {
            RedrawView();
        }
    }

    void RedrawView() {


        RefreshGlobalZoom();
        RefreshParalax();
    }

    /// <summary>
    /// The ScrollRect scale is min + (max − min) × zoom. Layers with _OverrideByGlobalZoom
    /// interpolate from EndScale and EndY at zoom 0 to StartScale and StartY at zoom 1.
    /// _IgnoreRootScale divides by this object's scale to cancel it.
    /// </summary>
    void RefreshGlobalZoom() {



        var scale = Mathf.Lerp(m_GlobalZoomMinimum, CameraZoom.MAX_GLOBAL_ZOOM, _GlobalZoom);

        _ScrollRect.transform.localScale = new Vector3(scale, scale, scale);

        for (int i = 0; i < m_AllLayers.Count; i++) {
            var current = m_AllLayers[i];

            if (current._OverrideByGlobalZoom) {
                var newScale = Mathf.Lerp(current.EndScale, current.StartScale, _GlobalZoom);
                var currPosition = current.transform.localPosition;
                Vector3 newPosition;
                if (!current._IgnoreRootScale) {

                    current.transform.localScale = new Vector3(newScale, newScale, 1);

                    newPosition = Vector3.Lerp(new Vector3(currPosition.x, current.EndY, currPosition.z), new Vector3(currPosition.x, current.StartY, currPosition.z), _GlobalZoom);
                } else {
                    current.transform.localScale = new Vector3(newScale / transform.localScale.x, newScale / transform.localScale.y, 1);
                    newPosition = Vector3.Lerp(new Vector3(currPosition.x, current.EndY / transform.localScale.x, currPosition.z), new Vector3(currPosition.x, current.StartY / transform.localScale.x, currPosition.z), _GlobalZoom);
                }

                current.transform.localPosition = newPosition;

            }
        }
        var sizeScrollRect = _RectScroller.sizeDelta;

        // The scroller is sized to the default canvas divided by the scale, so it fills the screen
        // at any zoom. Example: scale 0.5 doubles both sides.
        sizeScrollRect.x = (CanvasScalerCustom.DEFAULT_WIDTH) * (1 / scale);
        sizeScrollRect.y = CanvasScalerCustom.DEFAULT_HEIGHT * (1 / scale);
        _RectScroller.sizeDelta = sizeScrollRect;

        // Falls back to 1 when no canvas scaler exists, such as during OnValidate in the editor.
        var scaleCanvas = CanvasScalerCustom.Instance == null ? 1 : CanvasScalerCustom.Instance._CanvasScaleY;
        var yOffset = (_ScrollRect.content.sizeDelta.y - CanvasScalerCustom.DEFAULT_HEIGHT) / 2 - 100 * scaleCanvas;
        _ContainerShift.transform.localPosition = new Vector3(0, yOffset, 1);
    }

    /// <summary>
    /// The local x is contentX × (speed − 1). Speed 1 gives 0, and speed 0 gives −contentX,
    /// cancelling the scroll. Example: contentX −200 at speed 0.25 gives 200 − 50 = 150.
    /// </summary>
    void RefreshParalax() {
        Vector3 contentPosition = (Vector3)_ScrollRect.content.anchoredPosition;

        for (int i = 0; i < m_AllLayers.Count; i++) {
            var current = m_AllLayers[i];
            var currPosition = current.transform.localPosition;
            currPosition.x = -contentPosition.x + contentPosition.x * current._MoveSpeed;
            current.transform.localPosition = currPosition;

        }
    }

    /// <summary>
    /// Order of work: zoom input, drag following, edge auto-scroll, the deselect signal,
    /// animations, a single redraw, then auto-move.
    /// </summary>
    void Update() {

        if (m_EnableUserScroll) {
            float scroll = Input.GetAxis("Mouse ScrollWheel") * 0.5f;
            _GlobalZoom += scroll;

            // _ZoomDiff is the pinch change from CameraZoom and adds to the wheel change.
            _GlobalZoom += _CameraZoom._ZoomDiff;

            if (_CameraZoom._ZoomDiff != 0 || scroll != 0) {
                m_RefreshZoom = true;
            }

            if (_GlobalZoom <= 0) {
                _GlobalZoom = 0;
            }
            if (_GlobalZoom >= 1) {
                _GlobalZoom = 1;
            }

            // During a pinch the ScrollRect is disabled and its velocity cleared, so two fingers
            // do not also pan. It is re-enabled once the pinch ends.
            if (_CameraZoom._IsZoomingInProgress) {
                _ScrollRect.horizontal = false;
                _ScrollRect.vertical = false;
                _ScrollRect.StopMovement();
                _ScrollRect.velocity = new Vector2(0, 0);
                _ScrollRect.enabled = false;

            } else if (_ScrollRect.enabled == false) {
                _ScrollRect.enabled = true;
                _ScrollRect.StopMovement();
                _ScrollRect.velocity = new Vector2(0, 0);
                _ScrollRect.horizontal = true;
                _ScrollRect.vertical = true;
            }
        }

        if (m_Moving != null) {

            if (m_EnableUserMovingBuilding) {

                // Uses the first touch while pinching and the mouse position otherwise, plus the
                // grip offset.
                var newOffset = _CameraZoom._IsZoomingInProgress ? Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position) + m_MovingOffset : Camera.main.ScreenToWorldPoint(Input.mousePosition) + m_MovingOffset;
                LayerBuilding nearestLayer = GetNearestLayer(newOffset);
                // Snaps to the nearest layer's world y, so buildings only rest on layer lines.
                newOffset.y = nearestLayer.transform.position.y;

                m_Moving.transform.position = newOffset;
                // Assigning a world position changes z, so the ordering z is restored in local
                // space.
                m_Moving.transform.localPosition = new Vector3(m_Moving.transform.localPosition.x, m_Moving.transform.localPosition.y, m_Moving._OrderInLayer);
                var nPosition = m_Moving.transform.localPosition;
                // The shadow sits 0.01 behind the building in z.
                _BuildingDragShawdow.transform.localPosition = new Vector3(nPosition.x, nPosition.y, m_Moving._OrderInLayer - 0.01f);

                m_Moving._LayerIndex = _Layers.IndexOf(nearestLayer);
                var currentLayer = _Layers[m_Moving._LayerIndex].transform;

                m_Moving.SetPositionX(nPosition.x, false);

                // On a layer change SetTopOrdering already sees the new _LayerIndex, so the
                // building gets a front order in its new layer before reparenting. The smart move
                // then restarts with defaults reset.
                if (m_Moving.transform.parent != currentLayer) {
                    //intercambiar de layer;                    
                    SetTopOrdering(m_Moving);
                    m_Moving.transform.SetParent(currentLayer);
                    _BuildingDragShawdow.transform.SetParent(currentLayer);

                    _BuildingDragShawdow.transform.localScale = Vector3.one;
                    m_Moving.transform.localScale = Vector3.one;
                    SetSmartMoving(m_Moving, true);
                }

                // Updated every frame for visual feedback. Snapping happens only on drop.
                m_Moving.SetDeployState(CanDeploy(m_Moving) == DeployState.ALLOWED);
            }
        }


        // Edge scrolling needs more than 6 units of pointer travel. The direction points from the
        // pointer back toward the start, so dragging right moves the content left and reveals the
        // right side.
        var distanceToStart = Vector2.Distance(m_MovingStartPosition, CanvasScalerCustom.Instance.GetMousePostion());


        if (distanceToStart > 6 && m_Moving != null) {

            var dirToStart = (m_MovingStartPosition - CanvasScalerCustom.Instance.GetMousePostion()).normalized;
            var currentMousePostion = CanvasScalerCustom.Instance.GetMousePostion();
            // Border is the pointer offset from the center divided by the half-screen size.
            // InverseLerp is 0 inside 55% and reaches 1 at the edge. Example: 0.775 gives a factor
            // of 0.5, so the x step is 5 × scale per frame.
            float horizontalBorder = (Mathf.Abs(currentMousePostion.x)) / (CanvasScalerCustom.DEFAULT_WIDTH * (0.5f));
            float verticalBorder = (Mathf.Abs(currentMousePostion.y)) / (CanvasScalerCustom.DEFAULT_HEIGHT * (0.5f));


            var factorX = Mathf.InverseLerp(0.55f, 1, horizontalBorder);
            var factorY = Mathf.InverseLerp(0.55f, 1, verticalBorder);
            var scale = Mathf.Lerp(m_GlobalZoomMinimum, CameraZoom.MAX_GLOBAL_ZOOM, _GlobalZoom);

            m_Move = Vector2.zero;
            if (factorX > 0) {
                m_Move.x = dirToStart.x * (factorX * 10) * scale;
            }

            if (factorY > 0) {
                m_Move.y = dirToStart.y * (factorY * 7) * scale;
            }


            // Vertical scrolling stops when the scroller is taller than the content, or when the
            // content already sits past half the overflow in the direction of travel.
            var heightContainer = (_ScrollRect.content.sizeDelta.y);
            var heightScroller = (_RectScroller.sizeDelta.y);

            if (heightScroller > heightContainer) {
                m_Move.y = 0;
            } else {

                var heightReference = Mathf.Abs((heightContainer) - heightScroller) / 2;
                if (dirToStart.y > 0) {


                    if (((RectTransform)_ScrollRect.content.transform).localPosition.y > heightReference) {
                        m_Move.y = 0;
                    }
                } else {

                    if (((RectTransform)_ScrollRect.content.transform).localPosition.y < (heightReference * (-1))) {
                        m_Move.y = 0;
                    }
                }

            }


            // Same rule as the vertical check, applied horizontally.
            var widthContainer = (_ScrollRect.content.sizeDelta.x);
            var widthScroller = (_RectScroller.sizeDelta.x);

            if (widthScroller > widthContainer) {
                m_Move.x = 0;
            } else {

                var widthReference = Mathf.Abs((widthContainer) - widthScroller) / 2;
                if (dirToStart.x > 0) {


                    if (((RectTransform)_ScrollRect.content.transform).localPosition.x > widthReference) {
                        m_Move.x = 0;
                    }
                } else {

                    if (((RectTransform)_ScrollRect.content.transform).localPosition.x < (widthReference * (-1))) {
                        m_Move.x = 0;
                    }
                }

            }

        } else {
            m_Move = Vector2.zero;
        }

        // Tracks the transition so UNSELECTED fires once per drop.
        if (m_lastSelected && !IsMoving()) {
            UNSELECTED.Dispatch();
        }
        m_lastSelected = IsMoving();

        //animaciones

        if (!m_AnimatingZoomCompleted) {
            m_AnimationZoomCurrentTime += Time.deltaTime;
            // Mathf.Lerp clamps its factor to 0..1.
            var position = m_AnimationZoomCurrentTime / m_AnimationZoomTotalTime;

            position = TimingWrapper.GetOverrideTime(position, TimingWrapper.ANIMATION_TYPE.OUT_QUINT);
            _GlobalZoom = Mathf.Lerp(m_AnimationCurrentZoom, m_AnimationGoalZoom, position);
            m_RefreshZoom = true;
            if (m_AnimationZoomCurrentTime >= m_AnimationZoomTotalTime) {
                m_AnimatingZoomCompleted = true;
            }
        }

        if (!m_AnimatingPositionCompleted) {
            m_AnimationPositionCurrentTime += Time.deltaTime;
            var position = m_AnimationPositionCurrentTime / m_AnimationPositionTotalTime;

            position = TimingWrapper.GetOverrideTime(position, TimingWrapper.ANIMATION_TYPE.OUT_QUINT);
            _ScrollRect.content.anchoredPosition = Vector2.Lerp(m_AnimationCurrentPosition, m_AnimationGoalPosition, position);
            // The ScrollRect stays disabled until the last frame of the move.
            if (m_AnimationPositionCurrentTime >= m_AnimationPositionTotalTime) {
                m_AnimatingPositionCompleted = true;
                _ScrollRect.enabled = true;
            } else {
                _ScrollRect.enabled = false;
            }

            // Parallax must follow the animated position each frame.
            RefreshParalax();
        }


        if (m_RefreshZoom) {
            m_RefreshZoom = false;
            RedrawView();
        }

        // Runs every frame, so the glide continues after m_Move drops to zero.
        RefreshContainerAutoMove();
    }

    /// <summary>
    /// Compares world-space edges around the transform's x. The left edge is checked first, so a
    /// building wider than its layer reports REJECT_LEFT.
    /// </summary>
    DeployState CanDeploy(Building mMoving) {

        if (((RectTransform)mMoving.transform).position.x - ((mMoving.Width() * mMoving.transform.lossyScale.x) * 0.5f) < _Layers[mMoving._LayerIndex]._DimensionLeft.transform.position.x) {
            return DeployState.REJECT_LEFT;
        }

        if (((RectTransform)mMoving.transform).position.x + ((mMoving.Width() * mMoving.transform.lossyScale.x) * 0.5f) > _Layers[mMoving._LayerIndex]._DimensionRight.transform.position.x) {
            return DeployState.REJECT_RIGHT;
        }
        return DeployState.ALLOWED;
    }


    /// <summary>
    /// Uses vertical distance only; on a tie the earlier layer wins. Returns null when _Layers is
    /// empty.
    /// </summary>
    LayerBuilding GetNearestLayer(Vector3 move) {
        float distance = float.MaxValue;

        LayerBuilding closestLayer = null;

        for (int i = 0; i < _Layers.Count; i++) {

            var currentLayer = _Layers[i];
            var distanceFromLayerAndBuilding = Mathf.Abs(move.y - currentLayer.transform.position.y);
            if (distanceFromLayerAndBuilding < distance) {
                distance = distanceFromLayerAndBuilding;
                closestLayer = currentLayer;
            }
        }
        return closestLayer;
    }

    private List<Building> GetBuildingsByLayerIndex(int index) {
        return _Building.FindAll(x => x._LayerIndex == index);
    }

    /// <summary>
    /// Also false when the right to move buildings is turned off.
    /// </summary>
    public bool IsMoving() {
        return m_Moving != null && m_EnableUserMovingBuilding;
    }

    public bool IsSelected() {
        return m_CurrentSelected != null;
    }

    public Building CurrentSelected() {
        return m_CurrentSelected;
    }

    /// <summary>
    /// Applies the scroll right to the ScrollRect immediately. Update's zoom handling follows
    /// m_EnableUserScroll.
    /// </summary>
    public void EnableRights(bool enableUserScroller, bool enableMovingBuilding) {
        _ScrollRect.enabled = enableUserScroller;
        _ScrollRect.StopMovement();
        m_EnableUserScroll = enableUserScroller;
        m_EnableUserMovingBuilding = enableMovingBuilding;

    }

    public RectTransform _ContainerShift;
    public SpriteRenderer _BuildingDragShawdow;
    private bool m_lastSelected = false;

    /// <summary>
    /// Clears the selection before switching modes. Colliders are off for every building in
    /// PREVIEW_BUILDING and on in the other modes.
    /// </summary>
    public void ViewMode(ViewModeType viewMode) {
        UnSelectCurrentBuilding();

        m_ViewMode = viewMode;

        for (int i = 0; i < _Building.Count; i++) {
            _Building[i].SetCollidersEnabled(!(m_ViewMode == ViewModeType.PREVIEW_BUILDING));
        }
    }

    public ViewModeType GetViewMode() {
        return m_ViewMode;
    }
}
