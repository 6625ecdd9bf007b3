/*
 * Keeps a cell's virion count for the genome that owns it, grows that count over time and settles
 * virion hits against it. Setting CellGenome recolours the cell and restarts the Replicate
 * coroutine unless the new owner is the controller's generic genome, so a change of owner decides
 * whether the cell grows. CellGetAttacked takes a defence term off the attack and compares the
 * result with the count to reinforce, shrink, neutralise or capture the cell, updating player
 * stats and sending any new owner through the cells controller. The label object assigned through
 * VCount follows the cell each frame, and updateScale must run after any rescale for radius and
 * randVec to be right.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MCell : Photon.MonoBehaviour
{
    int _cellId;

    float _cellVirionsCount;
    float _cellVirionsCountPrev;

    public SpriteRenderer cellColorRenderer;

    Genome _cellGenome;
    CellType _cellType;

    TextMesh _label;
    Rigidbody _rBody;

    GameObject vCount;
    public GameObject notificationHud;

    float cRadius;
    float bRadius;

    public bool isStart { get; set; }

    public float maxVirions { get; set; }

    public GameObject VCount
    {
        get
        {
            return vCount;
        }
        set
        {
            vCount = value;
            // Caches the TextMesh under the assigned object; UpdateLabel writes to it, so VCount
            // has to be set before any count change refreshes the label.
            _label = vCount.transform.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
        }
    }

    void Awake()
    {

        // The unscaled collider radius is kept so OnDespawned can restore it when a resized pooled
        // cell is reused.
        bRadius = transform.GetComponent<SphereCollider>().radius;
        _rBody = transform.GetComponent(typeof(Rigidbody)) as Rigidbody;

    }

    //for start setting
    void Start()
    {

    }

    void Update()
    {
        if (VCount)
        {
            VCount.transform.position = transform.position;
        }
    }

    public void updateScale()
    {
        // World radius from the x scale only, e.g. collider radius 0.5 at scale 3 gives 1.5; it
        // stays 0 until this is called.
        cRadius = transform.GetComponent<SphereCollider>().radius * transform.localScale.x;
    }

    public void CellGetAttacked(Genome genome, float attackValue)
    {


        if (PhotonSingleton<MCellsController>.Instance.virionSound != null)
            PhotonSingleton<MCellsController>.Instance.virionSound.Play();


        // Only modifier minus 1 is taken off the attack, so Defense 1 removes 0.5 per hit, and a
        // DEFENSE cell doubles that to 1.
        float enemyDefenseModifier = 1 + 0.5f * _cellGenome.Defense;


        if (CellType == CellType.DEFENSE)
        {
            enemyDefenseModifier = 1 + 1 * _cellGenome.Defense;
        }

        // A hit from the owner's own genome adds one virion instead of doing damage.
        if (_cellGenome.Equals(genome))
        {
            _cellVirionsCount++;

        }
        else if (attackValue - Mathf.Abs(enemyDefenseModifier - 1) > _cellVirionsCount)
        {

            // Capture branch. The losing side may have no player, hence the null check, while the
            // attacker's player is looked up without one.
            if (PhotonSingleton<MGameController>.Instance.getPlayerByGenome(CellGenome) != null)
                PhotonSingleton<MGameController>.Instance.getPlayerByGenome(CellGenome).PlayerGameStats.CellsLost++;
            PhotonSingleton<MGameController>.Instance.getPlayerByGenome(genome).PlayerGameStats.CellsCaptured++;
            PhotonSingleton<MGameController>.Instance.getPlayerByGenome(genome).PlayerGameStats.VirionsKilled++;
            if (_cellGenome.Equals(PhotonSingleton<MGameController>.Instance.RealPlayer.PlayerGenome))
                PhotonSingleton<MHUDController>.Instance.cellLost (this);
            // The new garrison is the leftover divided by attackValue, e.g. attack 2, defence 0.5,
            // count 1 gives (2-0.5-1)/2 = 0.25, which the label shows as 1.
            _cellVirionsCount = (attackValue - Mathf.Abs(enemyDefenseModifier - 1) - _cellVirionsCount) / attackValue;

            // The owner change is sent first; setting CellGenome afterwards restarts Replicate for
            // the new owner.
            PhotonSingleton<MCellsController>.Instance.SendUpdateCellOwner(CellId, PhotonSingleton<MGameController>.Instance.getPlayerByGenome(genome).PlayerId);
            CellGenome = genome;

        }
        else if (attackValue - Mathf.Abs(enemyDefenseModifier - 1) == _cellVirionsCount)
        {
            if (PhotonSingleton<MGameController>.Instance.getPlayerByGenome(genome) != null)
            {
                PhotonSingleton<MGameController>.Instance.getPlayerByGenome(genome).PlayerGameStats.VirionsKilled++;

            }

            // Exact tie: the cell becomes neutral, and the generic genome keeps Replicate stopped.
            StopCoroutine("Replicate");
            CellGenome = PhotonSingleton<MCellsController>.Instance.genericGenome;
            _cellVirionsCount = 0;


        }
        else if (attackValue - Mathf.Abs(enemyDefenseModifier - 1) < _cellVirionsCount)
        {
            if (PhotonSingleton<MGameController>.Instance.getPlayerByGenome(genome) != null)
            {
                PhotonSingleton<MGameController>.Instance.getPlayerByGenome(genome).PlayerGameStats.VirionsKilled++;

            }
            // The defender holds and loses the effective attack, e.g. 5 - (1.5 - 0.5) = 4.
            _cellVirionsCount -= attackValue - Mathf.Abs(enemyDefenseModifier - 1);
        }
        UpdateLabel();

    }

    public IEnumerator Replicate()
    {
        while (true)
        {
            // Interval is 0.5 + (0.5 - 0.5·v) seconds with v capped at 1, so Vitality 0 waits 1 s
            // and Vitality 1 waits 0.5 s, halved again for VITALITY cells.
            float vitalityModifier = Mathf.Min(1, _cellGenome.Vitality);
            float reproductionTime = 0.5f + 1 * (1 - (0.5f + 0.5f * vitalityModifier));
            if (_cellType == CellType.VITALITY)
            {
                reproductionTime /= 2;
            }

            yield return new WaitForSeconds(reproductionTime);
            // Below the cap one virion is added and the result clamped, so 9.5 with cap 10 ends at
            // 10; above the cap the count drops by 2 per tick instead.
            if (_cellVirionsCount < maxVirions)
            {
                _cellVirionsCount++;
                PhotonSingleton<MGameController>.Instance.getPlayerByGenome(CellGenome).PlayerGameStats.VirionsSpawned++;
                if (_cellVirionsCount > maxVirions)
                {
                    _cellVirionsCount = maxVirions;
                }
            }
            else if (_cellVirionsCount > maxVirions)
            {
                _cellVirionsCount = _cellVirionsCount - 2;
            }
            UpdateLabel();
        }
    }

    private void UpdateLabel()
    {
        // Only an exact zero hides the label; fractions round up, so 0.25 shows 1.
        if (_cellVirionsCount == 0)
        {
            vCount.SetActive(false);
        }
        else
        {
            vCount.SetActive(true);
            _label.text = Mathf.CeilToInt(_cellVirionsCount).ToString();
        }
    }

    public int CellId
    {
        get
        {
            return _cellId;
        }
        set
        {
            _cellId = value;
        }
    }

    public CellType CellType
    {
        get
        {
            return _cellType;
        }
        set
        {
            _cellType = value;
        }
    }

    public Genome CellGenome
    {
        get
        {
            return _cellGenome;
        }

        set
        {
            // Stopping first keeps a single Replicate loop running when the owner changes again;
            // the string form is what lets StopCoroutine find it.
            StopCoroutine("Replicate");

            _cellGenome = value;
            // The colour table is indexed by the genome's colour index.
            cellColorRenderer.color = PhotonSingleton<MGameController>.Instance.cellColors[_cellGenome.GenomeColor];

            if (!_cellGenome.Equals(PhotonSingleton<MCellsController>.Instance.genericGenome))

                StartCoroutine("Replicate");
        }

    }

    public float VirionsCount
    {
        get
        {
            return _cellVirionsCount;
        }
        set
        {
            _cellVirionsCount = value;
            UpdateLabel();
        }
    }

    public void detachVirions(float virionsCount)
    {
        // Takes away the virions sent out from this cell and refreshes the label.
        _cellVirionsCount -= virionsCount;
        UpdateLabel();
    }

    public float radius
    {
        get
        {
            return cRadius;
        }
    }

    public Vector2 randVec()
    {
        // Random point in a square of side radius centred on the cell, within ±radius/2 on x and
        // y.
        float rad = radius / 2;
        return new Vector2(transform.position.x + (-rad + UnityEngine.Random.value * radius), transform.position.y + (-rad + UnityEngine.Random.value * radius));
    }


    //Position
    public Vector3 position { get { return transform.position; } set { transform.position = value; } }

    //RigidBody
    public Rigidbody RBody
    {
        get
        {
            return _rBody;
        }
    }


    void OnDestroy()
    {
        StopCoroutine("Replicate");
    }

    void OnDespawned()
    {
        // Pool reset: scale and collider radius go back to their spawn values; cRadius keeps its
        // old value until updateScale runs again.
        transform.localScale = new Vector3(1, 1, 1);
        transform.GetComponent<SphereCollider>().radius = bRadius;

        // The notification HUD is destroyed only for start cells.
        if (isStart && notificationHud != null) {
			GameObject.DestroyImmediate (notificationHud);
		}
	}
}
