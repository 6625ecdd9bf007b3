using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A capturable cell. Its virion count is a float and can keep a fraction after a capture. The
/// owning genome sets its colour and decides whether it replicates.
/// </summary>
public class Cell : MonoBehaviour
{

	public int _cellId;

	private float _cellVirionsCount;


    public SpriteRenderer cellColorRenderer;

	private Genome _cellGenome;

    private CellType _cellType;

	private TextMesh _label;

	private Rigidbody _rBody;

    private GameObject vCount;

    public bool isStart { get; set; }

    public float maxVirions { get; set; }

    public GameObject notificationHud;


    public GameObject VCount
    {
        get { return vCount; }
        set
        {
            // Caches the TextMesh under the counter. UpdateLabel writes to it without a null
            // check, so the counter object needs one.
            vCount = value;
            _label = vCount.transform.GetComponentInChildren(typeof(TextMesh)) as TextMesh;
        }
    }

	private void Awake()
	{
	    // Kept so OnDespawned can restore the collider after it has been resized.
	    bRadius = transform.GetComponent<SphereCollider>().radius;
		this._rBody = transform.GetComponent(typeof (Rigidbody)) as Rigidbody;
	}
	
	// Use this for initialization
	private void Start()
	{
        
		UpdateLabel();
	}
	
	// Update is called once per frame
	private void Update()
	{
        if (VCount)
        {
            VCount.transform.position = transform.position;
        }
	}

    public void updateScale()
    {
        // World-space radius, assuming uniform scale: a collider radius of 0.5 at scale 2 gives 1.
        // It stays 0 until this is called.
        cRadius = transform.GetComponent<SphereCollider>().radius * transform.localScale.x;
    }

	public void CellGetAttacked(Genome genome, float attackValue)
	{
        if (Singleton<CellsController>.Instance.virionSound)
        {
            Singleton<CellsController>.Instance.virionSound.Play();
        }

        // Only the part above 1 reduces the attack. Defense 0.2 removes 0.1, or 0.2 on a DEFENSE
        // cell.
        float enemyDefenseModifier = 1+0.5f*_cellGenome.Defense;
        if (CellType == CellType.DEFENSE)
            enemyDefenseModifier = 1 + 1f * _cellGenome.Defense;

        // An attack from the owning genome reinforces by exactly one, whatever attackValue is.
        if(_cellGenome.Equals(genome))
        {
            _cellVirionsCount++;
	    }
        else
        {
            if ((attackValue - Mathf.Abs(enemyDefenseModifier - 1f)) > _cellVirionsCount)
            {
                if (GameController.Instance.getPlayerByGenome(CellGenome) != null)
                    GameController.Instance.getPlayerByGenome(CellGenome).PlayerGameStats.CellsLost++;
                GameController.Instance.getPlayerByGenome(genome).PlayerGameStats.CellsCaptured++;
                GameController.Instance.getPlayerByGenome(genome).PlayerGameStats.VirionsKilled++;
                if (_cellGenome.Equals(GameController.Instance.RealPlayer.PlayerGenome))
                {
                    HUDController.Instance.cellLost(this);
                }  
                // The remainder is divided by attackValue. Attack 10, reduction 0.1 and 4
                // defenders give (9.9 - 4) / 10 = 0.59.
                _cellVirionsCount = ((attackValue - Mathf.Abs(enemyDefenseModifier - 1f)) - _cellVirionsCount) / attackValue;
                CellGenome = genome;
                // Setting CellGenome above already started Replicate. Stopping every instance by
                // name and starting one leaves a single loop running.
                StopCoroutine("Replicate");
                StartCoroutine("Replicate");
                if (GameController.Instance.TutorialMode)
                {
                    if (GameController.Instance.tutorialState.Equals(TutorialState.ATTACK_NEUTRAL_3))
                    {
                        GameController.Instance.tutorialState = TutorialState.SELECT_2_CELLS_4;
                        GameController.Instance.callTutorialFSM();
                    }
                    if (GameController.Instance.tutorialState.Equals(TutorialState.ATTACK_NEUTRAL_5))
                    {
                        GameController.Instance.tutorialState = TutorialState.SELECTDRAG_3_CELLS_6;
                        GameController.Instance.callTutorialFSM();
                    }
                    if (GameController.Instance.tutorialState.Equals(TutorialState.ATTACK_NEUTRAL_7))
                    {
                        GameController.Instance.tutorialState = TutorialState.ATTACK_ENEMY_8;
                        GameController.Instance.callTutorialFSM();
                    }
                }
            }
            else
            {
                // An exact tie leaves the cell neutral. The generic genome does not start
                // Replicate, so replication stays stopped.
                if ((attackValue - Mathf.Abs(enemyDefenseModifier - 1f)) == _cellVirionsCount)
                {
                    if (GameController.Instance.getPlayerByGenome(genome) != null)
                        GameController.Instance.getPlayerByGenome(genome).PlayerGameStats.VirionsKilled += 1;
                    StopCoroutine("Replicate");
                    CellGenome = CellsController.Instance.genericGenome;
                    _cellVirionsCount = 0;
                }
                else if ((attackValue - Mathf.Abs(enemyDefenseModifier - 1f)) < _cellVirionsCount)
                {
                    if (GameController.Instance.getPlayerByGenome(genome) != null)
                        GameController.Instance.getPlayerByGenome(genome).PlayerGameStats.VirionsKilled += 1;
                    _cellVirionsCount -= (attackValue - Mathf.Abs(enemyDefenseModifier - 1f));
                }
            }
	    }
        UpdateLabel();
	}

	public IEnumerator Replicate()
	{
		while (true)
		{
            // The interval is 1 - 0.5 * min(1, Vitality): 1 s at 0, 0.8 s at 0.4 and 0.5 s at 1,
            // halved on a VITALITY cell.
            var vitalityModifier = Mathf.Min(1,_cellGenome.Vitality);
            float reproductionTime = 0.5f + 1.0f * (1f - (0.5f + 0.5f * vitalityModifier));
		    if (_cellType == CellType.VITALITY)
		    {
		        reproductionTime = reproductionTime/2;
		    }
            yield return new WaitForSeconds(reproductionTime);
            if (_cellVirionsCount < maxVirions)
            {
                _cellVirionsCount++;
                GameController.Instance.getPlayerByGenome(CellGenome).PlayerGameStats.VirionsSpawned++;
                if (_cellVirionsCount > maxVirions)
                {
                    _cellVirionsCount = maxVirions;
                }
            }
            else
            {
                // A count above the cap decays by 2 per tick instead of growing.
                if (_cellVirionsCount > maxVirions)
                {
                    _cellVirionsCount -= 2f;
                }
            }
            UpdateLabel();
        }
	}

	private void UpdateLabel()
	{
        if (vCount)
        {
            // Hidden only at exactly zero. A remainder such as 0.59 still shows as 1.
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
            this._cellGenome = value;
            cellColorRenderer.color = Singleton<GameController>.Instance.cellColors[_cellGenome.GenomeColor];
            if (!_cellGenome.Equals(CellsController.Instance.genericGenome))
            {
                // Started for any non-generic owner, so a caller that changes owner must stop the
                // old loop or two will run.
                this.StartCoroutine("Replicate");
            }
        }
    }


    float cRadius;


    float bRadius;

    public float VirionsCount
    {
        get { return _cellVirionsCount; }
        set { _cellVirionsCount = value;
            UpdateLabel();
        }
    }

    public void detachVirions(float virionsCount)
    {
        _cellVirionsCount -= virionsCount;
        UpdateLabel();
    }

    public float radius
    {
        get
        {
            return this.cRadius;
        }
    }


    public Vector2 randVec()
    {
        float rad = (this.radius/2);
        // Each axis is offset within plus or minus half the radius, so points fall in a square.
        return new Vector2(transform.position.x + (-rad + UnityEngine.Random.value * radius),
            transform.position.y + (-rad + UnityEngine.Random.value*radius));
    }

    public Vector3 position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }

    public Rigidbody RBody
    {
        get
        {
            return this._rBody;
        }
    }

    private void OnDestroy()
    {
        StopCoroutine("Replicate");
    }

    private void OnDespawned()
    {
        transform.localScale = new Vector3(1,1,1);
        transform.GetComponent<SphereCollider>().radius = bRadius;

        if (isStart)
        {
            if (notificationHud != null)
            {
                DestroyImmediate(notificationHud);
            }
        }
    }

    private void OnEnable()
    {
        if (isStart)
        {
            if (GameController.Instance.TutorialMode)
            {
                if (_cellGenome.Equals(GameController.Instance.RealPlayer.PlayerGenome))
                {
                    StartCoroutine("Replicate");
                }
            }
        }
        if (GameController.Instance.TutorialMode)
        {
            // In tutorial mode, cells with ids 1 to 5 get a notification marker. It is destroyed
            // when the player touches the cell.
            if (CellId==1 || CellId == 2 || CellId == 3 || CellId == 4 || CellId == 5)
            {
                notificationHud = (GameObject) Instantiate(Resources.Load("Prefabs/Hud/HUD_Notification", typeof(GameObject)));
                notificationHud.transform.parent = transform;
                notificationHud.transform.position = transform.position;
            }
        }

    }

}
