using PathologicalGames;
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Touch handling for selecting the player's cells and choosing a target. The three dictionaries
/// are keyed by CellId and hold selected cells, their drag lines and their selection markers.
/// </summary>
public class HUDController : Singleton<HUDController>
{
    private Dictionary<int, Transform> _selectedCells;

    private Dictionary<int, Transform> _selectLines;

    private Dictionary<int, Transform> _selections;

    public Camera cCamera;

    /// <summary>
    /// -1 means no target has been chosen.
    /// </summary>
    private int cellTargetId = -1;

    private Vector2 fingerPos;

    private bool isDragging;

    public bool launchAttack;

    public AudioSource selectAudio;
    public AudioSource attackAudio;

    protected HUDController()
    {
    }

    private void Awake()
    {
        this._selectedCells = new Dictionary<int, Transform>();
        this._selectLines = new Dictionary<int, Transform>();
        this._selections = new Dictionary<int, Transform>();
    }


	// Use this for initialization
	private void Start()
	{
	
	}
	
	// Update is called once per frame
	private void Update()
	{
	    // Set by OnFingerUp. The attack runs here on the next frame from every selected cell, and
	    // then the selection is dropped.
	    if (launchAttack)
	    {
            launchAttack = false;
            foreach (int key in _selectedCells.Keys)
            {
                GameController.Instance.startAttack(CellsController.Instance.getCell(key),
                    CellsController.Instance.getCell(cellTargetId));
                
            }
            clearInput();
	    }

        // While dragging, every selected cell's line is stretched to the finger each frame.
        if (isDragging)
        {
            foreach (int key in _selectedCells.Keys)
                this.RenderLine(key, this._selectedCells[key], new Vector3(this.fingerPos.x, this.fingerPos.y, -10f));
        }
	}

    public void ShowSelection(int cellId, Transform cell)
    {
        Transform selection = PoolManager.Pools["GUIPool"].Spawn("HUD_Select", cell.position, Quaternion.identity);
        var selector = selection.GetComponent(typeof(CellSelector)) as CellSelector;
        selector.target = cell;
        selection.localScale = cell.localScale;
        iTween.ScaleFrom(selection.gameObject,iTween.Hash("scale",selection.localScale*1.2f,"time", 0.5f));
        // Add throws on a duplicate id, so callers check _selectedCells first.
        this._selections.Add(cellId, selection);

        if (selectAudio)
            selectAudio.Play();
    }

    public void ShowTarget(Transform cell)
    {
        Transform target = PoolManager.Pools["GUIPool"].Spawn("HUD_Target", cell.position, Quaternion.identity);
        target.localScale = cell.localScale;

        // The target marker is not tracked. It despawns itself through DespawnT when the tween
        // ends.
        iTween.ScaleFrom(target.gameObject, iTween.Hash("scale", target.localScale * 1.2f,"oncomplete","DespawnT","oncompletetarget", this.gameObject,"oncompleteparams",target,"time", 0.5f));
    }

    public void clearInput()
    {
        cellTargetId = -1;
        isDragging = false;

        // Markers go back to the pool before the dictionaries are emptied, or they would be lost.
        foreach (Transform selection in this._selections.Values)
        {
            PoolManager.Pools["GUIPool"].Despawn(selection);
        }
        _selectedCells.Clear();
        _selections.Clear();
        clearLines();
    }

    private void clearLines()
    {
        try
        {
            foreach (Transform line in this._selectLines.Values)
            {
                // Position and scale are reset so a reused line does not start stretched.
                line.position = new Vector3(0, 0, 0);
                line.localScale = new Vector3(1, 1, 1);
                PoolManager.Pools["GUIPool"].Despawn(line);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
        // Runs even if a despawn threw, so the dictionary is always emptied.
        _selectLines.Clear();
    }

    void DespawnT(Transform trans)
    {
        PoolManager.Pools["GUIPool"].Despawn(trans);
    }

    private void OnFingerMove(FingerMotionEvent e)
    {
        if (e == null)
        {
            return;
        }
        // During DESELECT_2, dragging is ignored.
        if (GameController.Instance.TutorialMode)
        {
            if (GameController.Instance.tutorialState.Equals(TutorialState.DESELECT_2))
            {
                return;
            }
        }
        this.isDragging = true;
        this.fingerPos = cCamera.ScreenToWorldPoint(e.Position);
        if (e.Selection != null)
        {
            Cell cell = e.Selection.collider.GetComponent(typeof (Cell)) as Cell;
            if (cell == null)
            {
                // Dragging over a collider that is not a cell cancels the drag.
                isDragging = false;
                return;
            }
            if (GameController.Instance.TutorialMode)
            {
                if (GameController.Instance.tutorialState.Equals(TutorialState.NONE))
                {
                    isDragging = false;
                    clearInput();
                    return;
                }
            }
            if (cell.notificationHud != null)
            {
                DestroyImmediate(cell.notificationHud);
            }
            // Sliding over another of the player's cells adds it to the selection.
            if (cell.CellGenome.Equals(GameController.Instance.RealPlayer.PlayerGenome) &&
                !_selectedCells.ContainsKey(cell.CellId))
            {
                this._selectedCells.Add(cell.CellId, cell.transform);
                this.ShowSelection(cell.CellId, cell.transform);
                if (GameController.Instance.TutorialMode)
                {
                    if (GameController.Instance.tutorialState.Equals(TutorialState.TAP_1))
                    {
                        if (cell.isStart)
                        {
                            GameController.Instance.tutorialState = TutorialState.DESELECT_2;
                            GameController.Instance.callTutorialFSM();
                        }
                    }
                    if (this._selectedCells.Count == 2 && GameController.Instance.tutorialState.Equals(TutorialState.SELECT_2_CELLS_4))
                    {
                        GameController.Instance.tutorialState = TutorialState.ATTACK_NEUTRAL_5;
                    }
                }
            }
            // Each selected cell gets one line, spawned the first time the drag passes over it.
            if (_selectedCells.ContainsKey(cell.CellId) && !_selectLines.ContainsKey(cell.CellId))
            {
                Transform line = PoolManager.Pools["GUIPool"].Spawn("HUD_Line", cell.transform.position,
                    Quaternion.identity);
                _selectLines.Add(cell.CellId, line);
            }
        }
    }

    private void OnFingerDown(FingerDownEvent e)
    {
        if (e == null)
        {
            return;
        }
        fingerPos = cCamera.ScreenToWorldPoint(e.Position);
        if (GameController.Instance.TutorialMode)
        {
            if (GameController.Instance.tutorialState.Equals(TutorialState.NONE))
            {
                clearInput();
                return;
            }
        }
        if (this._selectedCells.Count > 0)
        {
            
            foreach (Transform selected in this._selectedCells.Values)
            {
                Cell cell = selected.GetComponent(typeof (Cell)) as Cell;

                // Cells left selected from an earlier gesture get a line when the next touch
                // starts.
                if (!this._selectLines.ContainsKey(cell.CellId))
                {
                    Transform line = PoolManager.Pools["GUIPool"].Spawn("HUD_Line", cell.transform.position, Quaternion.identity);
                    line.localScale = new Vector3(1,1,1);
                    this._selectLines.Add(cell.CellId, line);
                }
            }
        }
    }

    private void OnFingerUp(FingerUpEvent e)
    {
        if (e == null)
        {
            return;
        }
        if (e.Selection != null)
        {
            Cell cell = e.Selection.collider.GetComponent(typeof(Cell)) as Cell;
            if (cell != null)
            {
                if (GameController.Instance.TutorialMode)
                {
                    if (GameController.Instance.tutorialState.Equals(TutorialState.NONE))
                    {
                        clearInput();
                        return;
                    }
                }
                if (cell.notificationHud != null)
                {
                    DestroyImmediate(cell.notificationHud);
                }
                if (GameController.Instance.TutorialMode)
                {
                    if (GameController.Instance.tutorialState.Equals(TutorialState.TAP_1))
                    {
                        if (cell.isStart)
                        {
                            GameController.Instance.tutorialState = TutorialState.DESELECT_2;
                            GameController.Instance.callTutorialFSM();
                        }
                    }
                }
                if (GameController.Instance.TutorialMode && _selectedCells.Count == 3 && GameController.Instance.tutorialState.Equals(TutorialState.SELECTDRAG_3_CELLS_6) && isDragging && !cell.CellGenome.Equals(GameController.Instance.RealPlayer.PlayerGenome))
                {
                    GameController.Instance.tutorialState = TutorialState.ATTACK_NEUTRAL_7;
                }
                else
                {
                    if (GameController.Instance.tutorialState.Equals(TutorialState.SELECTDRAG_3_CELLS_6))
                    {
                        clearInput();
                        return;
                    }
                }
                // Releasing over a cell the player does not own, with cells selected, makes it the
                // target. The attack itself starts in Update.
                if (_selectedCells.Count > 0 && !cell.CellGenome.Equals(GameController.Instance.RealPlayer.PlayerGenome))
                {
                    if (GameController.Instance.TutorialMode && GameController.Instance.tutorialState.Equals(TutorialState.DESELECT_2))
                    {
                        return;
                    }
                    // These tutorial steps need two selected cells before an attack counts.
                    if (GameController.Instance.TutorialMode && _selectedCells.Count < 2 && GameController.Instance.tutorialState.Equals(TutorialState.SELECT_2_CELLS_4))
                    {
                        clearInput();
                        return;
                    }
                    if (GameController.Instance.TutorialMode && _selectedCells.Count < 2 && GameController.Instance.tutorialState.Equals(TutorialState.ATTACK_NEUTRAL_5))
                    {
                        clearInput();
                        return;
                    }
                    cellTargetId = cell.CellId;
                    launchAttack = true;
                    if (attackAudio)
                        attackAudio.Play();
                    
                    ShowTarget(cell.transform);
                }
                if (!_selectedCells.ContainsKey(cell.CellId))
                {
                    if (cell.CellGenome.Equals(GameController.Instance.RealPlayer.PlayerGenome))
                    {
                        this._selectedCells.Add(cell.CellId, cell.transform);
                        this.ShowSelection(cell.CellId, cell.transform);
                        if (GameController.Instance.TutorialMode)
                        {
                            if (_selectedCells.Count == 2 && GameController.Instance.tutorialState.Equals(TutorialState.SELECT_2_CELLS_4))
                            {
                                GameController.Instance.tutorialState = TutorialState.ATTACK_NEUTRAL_5;
                            }
                        }
                    }
                }
                else
                {
                    // Releasing on the only selected cell keeps the selection. It returns before
                    // the drag flag and lines are reset below.
                    if (_selectedCells.Count == 1)
                    {
                        if (_selectedCells.ContainsKey(cell.CellId))
                        {
                            return;
                        }
                    }
                    // With several cells selected, releasing on one of them makes it the target of
                    // every selected cell, itself included.
                    if (_selectedCells.Count > 1)
                    {
                        if (_selectedCells.ContainsKey(cell.CellId))
                        {
                            if (GameController.Instance.TutorialMode)
                            {
                                if (GameController.Instance.tutorialState.Equals(TutorialState.DESELECT_2))
                                {
                                    return;
                                }
                            }
                            cellTargetId = cell.CellId;
                            launchAttack = true;
                            if (attackAudio)
                                attackAudio.Play();
                            
                        }

                    }
                }
            }
            else
            {
                // A tap on a collider that is not a cell clears the selection. Ending a drag there
                // keeps it.
                if (!isDragging)
                {
                    if (GameController.Instance.TutorialMode)
                    {
                        if (GameController.Instance.tutorialState.Equals(TutorialState.DESELECT_2))
                        {
                            GameController.Instance.tutorialState = TutorialState.ATTACK_NEUTRAL_3;
                            GameController.Instance.callTutorialFSM();
                        }
                    }
                    clearInput();
                }
            }
        }
        else
        {
            if (!isDragging)
            {
                if (GameController.Instance.TutorialMode)
                {
                    if (GameController.Instance.tutorialState.Equals(TutorialState.DESELECT_2))
                    {
                        GameController.Instance.tutorialState = TutorialState.ATTACK_NEUTRAL_3;
                        GameController.Instance.callTutorialFSM();
                    }
                }
                clearInput();
            }
        }
        // Every release ends the drag and removes all lines, while selections stay.
        this.isDragging = false;
        this.clearLines();
    }

    private void RenderLine(int id, Transform origin, Vector3 target)
    {
        if (_selectLines.Count == 0 || _selectLines[id] == null)
        {
            return;
        }
        try
        {
            // For example, a distance of 50 gives round(3.125) * 2 = 6 steps and an x scale of 96.
            Vector3 direction = (target - origin.position).normalized;
            // Calculate the distance between the cell and the marker.
            float distance = Vector3.Distance(origin.position, target);

            // Scale the image appropriately. Divide by the number of
            // steps for the marker to fit perfectly
            // and multiple by two since the image is 0.5 scaled.
            int steps = Mathf.RoundToInt(distance/16)*2;

            Vector3 scale = _selectLines[id].localScale;
            scale.x = steps*16;
            _selectLines[id].localScale = scale;

            var targetVec = new Vector2(target.x, target.y);
            var originVec = new Vector2(origin.position.x, origin.position.y);
            // Look in the direction of the target.
            var lookDir = targetVec - originVec;
            var targetAngle = getAngle(lookDir.normalized);

            _selectLines[id].rotation = Quaternion.Euler(new Vector3(0, 0, targetAngle));

            // Move the marker to the center instead of to the target
            _selectLines[id].position = origin.position + distance / 2 * direction;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public float getAngle(Vector2 vector)
    {
        // Degrees in [0, 360), then turned by 180 so the line points back from the finger.
        // Direction (1, 0) gives 180 and (0, 1) gives 270. Results up to 540 are equivalent angles
        // for Quaternion.Euler.
        float ang = (Mathf.Atan2(vector.y, vector.x) * 180) / Mathf.PI;
        if (ang < 0)
        {
            ang += 360;
        }

        return ang + 180;
    }

    /// <summary>
    /// Called when the player loses a cell. Dropping it from the selection keeps later attacks from
    /// being launched from it.
    /// </summary>
    public void cellLost(Cell cell)
    {
        if (_selections.ContainsKey(cell.CellId))
        {
            PoolManager.Pools["GUIPool"].Despawn(_selections[cell.CellId]);
            _selectedCells.Remove(cell.CellId);
            _selections.Remove(cell.CellId);
        }
        if (_selectLines.ContainsKey(cell.CellId))
        {
            PoolManager.Pools["GUIPool"].Despawn(_selectLines[cell.CellId]);
            _selectLines.Remove(cell.CellId);
        }
    }
} 
