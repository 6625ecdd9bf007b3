/*
 * Moves a pooled virion from a parent cell to a target cell while carrying a genome. init needs
 * CarryingGenome and TargetCell set first. It works out speed, turning speed, pulse time and
 * attack from the genome, picks a random shape and chooses an aim point near the target. While
 * active, each frame pulses the shape, which sets the forward speed, then Radar steers around
 * other cells and checks for arrival, and then the angle and position move on. On arrival, or
 * after 30 seconds, the virion lowers its player's on-scene count and goes back to the "GUIPool"
 * pool.
 */
using UnityEngine;
using PathologicalGames;

public class MVirion : MonoBehaviour {


	/// <summary>
	/// Bounds of the pulsing stretch, x from 1 to 2.3 and y from 0.6 to 1; init sets them again.
	/// </summary>
	float _scaleYMin = 0.6f;
	float _scaleYMax = 1;
	float _scaleXMin = 1;
	float _scaleXMax = 2.3f;

	/// <summary>
	/// True while the shape stretches out along x and false while it contracts.
	/// </summary>
	bool _scalingOut = true;

	MCell _targetCell;
	Vector2 _targetCellPos;

	Genome _carryingGenome;
	MCell _parentCell;

	/// <summary>
	/// Offset from the target centre to the aim point, set by init.
	/// </summary>
	Vector2 _offsetVector;
	Vector2 _orientationVector;

	/// <summary>
	/// Heading in degrees; setOvAngle keeps _orientationVector as its unit vector.
	/// </summary>
	float _orientationVectorAngle;

	float _velocity;
	float _angularVelocity;

	float _speed;
	float _angularSpeed;

	float _scaleTime;
	float _attack;

    float _attackMultiplier = 1;
    float _speedMultiplier = 1;

    /// <summary>
    /// Gates Update; init sets it, and a hit or expiry clears it so a despawned virion stops
    /// moving.
    /// </summary>
    bool isActive = false;

    /// <summary>
    /// Seconds alive since init; Radar expires the virion at 30.
    /// </summary>
    public float ttl;

    public GameObject virScaleRef;


	void Awake() {

		_offsetVector = new Vector2 (0, 0);
		_orientationVector = new Vector2 (0, 0);
	}

	public void init(){

        ttl = 0;


        transform.FindChild("Vir2").GetComponent<SpriteRenderer>().color = PhotonSingleton<MGameController>.Instance.virionColors[_carryingGenome.GenomeColor];

        _velocity = 0;
        _speed = 0;
        _attack = 0;

        _angularVelocity = 0;
        _orientationVectorAngle = 0;

        _scaleTime = 0;

        _attackMultiplier = 1;
        _speedMultiplier = 1;

        _angularSpeed = 0;
        _scaleYMin = 0.6f;
        _scaleYMax = 1;
        _scaleXMin = 1;
        _scaleXMax = 2.3f;

        // With multiplier 1, genome Speed 0 gives 150 and Speed 1 gives 350; turning speed is
        // three times that.
        _speed = (150 + 200 * _carryingGenome.Speed) * _speedMultiplier; //CellSpeedBase + CellSpeedDiff * cellSpeed
        _angularSpeed = _speed * 3 * _speedMultiplier; //CellSpeedBase + CellSpeedDiff * cellSpeed

        // Time for one stretch or one contraction, e.g. Agility 0 gives 0.3 s.
        _scaleTime = 0.3f + _carryingGenome.Agility; //tTimeBase + tTimeDiff(1 - tVirionAgility)

        // Strength 1 gives an attack of 1.5, which CellGetAttacked weighs against the cell's
        // count.
        _attack = 1 + 0.5f * _carryingGenome.Strength; //VirionAttackBase + VirionAttackDiff * virionPower;
        _attack *= _attackMultiplier;

        // Random start shape inside the bounds, so virions from one launch don't pulse in step.
        float scXRand = _scaleXMin + (_scaleXMax - _scaleXMin) * UnityEngine.Random.value;
        float scYRand = _scaleYMax - (_scaleYMax - _scaleYMin) * UnityEngine.Random.value;
        transform.localScale = new Vector3(scXRand, scYRand, 0);
		
		_targetCellPos = new Vector2(_targetCell.transform.position.x,_targetCell.transform.position.y); 
		
		Vector3 enemyPos = PhotonSingleton<MCellsController>.Instance.getCellPos(_targetCell.CellId);
		// Jitter from -0.25 to 0.55 of the radius on each axis.
		enemyPos.x += UnityEngine.Random.Range(-_targetCell.radius*0.25f, _targetCell.radius*0.55f);
		enemyPos.y += UnityEngine.Random.Range(-_targetCell.radius*0.25f, _targetCell.radius*0.55f);
		
		// Stored as centre minus jittered point and added back in updateMove, so the aim point is
		// the jittered point mirrored through the centre.
		_offsetVector.x = _targetCellPos.x - enemyPos.x;
		_offsetVector.y = _targetCellPos.y - enemyPos.y;
		
		// The rotation set here is overwritten by Update on the first active frame; what carries
		// over is the heading.
		lookAt(_targetCellPos.x,_targetCellPos.y);
        isActive = true;

    }
	
	// Use this for initialization
	void Start () {

	}



    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            updateMove();
            Radar();
            // Turning is integrated into the heading, then the virion moves along its local x axis
            // at the current pulse speed.
            setOvAngle(_orientationVectorAngle + _angularVelocity * Time.deltaTime);
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, _orientationVectorAngle));
            transform.Translate(Vector3.right * _velocity * Time.deltaTime);
            ttl += Time.deltaTime;
        }


   }

	public void updateMove() {
        if (!_targetCell) return;

        Vector2 targetPos = _targetCellPos + _offsetVector;
		Vector2 normOvVector = (targetPos - (Vector2)transform.position).normalized;

		float scX = 0;
		float scY = 0;

		// Step sized so a full sweep takes _scaleTime, e.g. dt 0.03 and time 0.3 move x by 0.13.
		scX = (Time.deltaTime / _scaleTime) * (_scaleXMax - _scaleXMin);
		scY = (Time.deltaTime / _scaleTime) * (_scaleYMax - _scaleYMin);
		if(_scalingOut){
			transform.localScale = new Vector3(transform.localScale.x + scX, transform.localScale.y - scY) ;
			if(transform.localScale.x >= _scaleXMax){
				_scalingOut = false;
				transform.localScale = new Vector3(_scaleXMax, _scaleYMin);
			}
			// Speed follows the stretch, from 0 at x=1 up to half speed while stretching and full
			// speed while contracting, so motion comes in pulses.
			_velocity = ((transform.localScale.x - _scaleXMin)/(_scaleXMax - _scaleXMin)) * _speed/2;
			
		} else {
			transform.localScale = new Vector3(transform.localScale.x - scX, transform.localScale.y + scY);
			if(transform.localScale.x <= _scaleXMin){
				_scalingOut = true;
				transform.localScale = new Vector3(_scaleXMin, _scaleYMax);
            }
			_velocity = ((transform.localScale.x - _scaleXMin)/(_scaleXMax - _scaleXMin)) * _speed;
		}
		
		// Dot with the left normal is the sine of the angle to the aim point, so the virion turns
		// towards it and stops turning once it is lined up.
		float delta = dot(normal(_orientationVector), normOvVector);
		_angularVelocity = delta * _angularSpeed;
		
	}
			
	void Radar() {
        if (ttl >= 30f)
        {
            isActive = false;

            PhotonSingleton<MGameController>.Instance.getPlayerByGenome(_carryingGenome).virionsOnScene--;
            PoolManager.Pools["GUIPool"].Despawn(transform);
            return;
        }

        foreach(var cell in PhotonSingleton<MCellsController>.Instance.GameCells.Values){
			float cellRadius = cell.radius;
			Vector2 vecDistance = (Vector2)(cell.position - transform.position);
			float distance = vecDistance.sqrMagnitude;
			

			// Squared distances, so 1.1 on r² means a hit within about 1.05 radii.
			if (cell.CellId == _targetCell.CellId && distance <= cellRadius * cellRadius *1.1f) {
                // Damage is applied only on the master client or in AI games; other clients just
                // remove the virion.
                if (PhotonNetwork.isMasterClient || PhotonSingleton<MGameController>.Instance.playingWithAi)
                {
                    cell.CellGetAttacked(_carryingGenome, _attack);
                }
                isActive = false;

                PhotonSingleton<MGameController>.Instance.getPlayerByGenome(_carryingGenome).virionsOnScene--;
                PoolManager.Pools["GUIPool"].Despawn(transform);

            } else if (cell.CellId != _parentCell.CellId) {
				bypassCell(vecDistance, cellRadius, distance);
			}
		}
	}

	public void lookAt(float coordX, float coordY) {
		Vector2 ourPos = new Vector2(transform.position.x,transform.position.y);
		Vector2 lookAtPos = new Vector2(coordX, coordY);
		
		Vector2 lookVector = lookAtPos - ourPos;
		
		float angle = getAngle(lookVector);
		
		setOvAngle(angle);
		
		transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle-90));
	}
	
	public void bypassCell(Vector2 vector, float cellRadius, float distance) {
		// distance is already squared, so the push falls off as r²/d², e.g. r=1 at 2 units gives
		// speed/4; it turns clockwise when the cell lies to the left.
		_angularVelocity += (isLeft(_orientationVector, vector) ? -1 : 1) * _speed*(cellRadius*cellRadius) / distance;
	}
	
	bool isLeft(Vector2 vector1, Vector2 vector2) {
		return cross(vector1, vector2) >= 0;
	}
	
	public float cross(Vector2 oVector, Vector2 vector) {
		return oVector.x * vector.y - oVector.y * vector.x;
	}
	
	public Vector2 normal(Vector2 vec) {
		return new Vector2(-vec.y, vec.x);
	}
	
	public float dot(Vector2 v1, Vector2 v2) {
		return v1.x * v2.x + v1.y * v2.y;
	}
	
	public float getAngle(Vector2 vector) {
		// Degrees in the range 0 to 360.
		float angle = Mathf.Atan2(vector.y, vector.x) * 180 / Mathf.PI;
		if (angle < 0) angle += 360;
		return angle;
	}
	
	public void setOvAngle(float angle) {
		_orientationVectorAngle = angle;
		float radianAngle = angle * Mathf.PI / 180;
		_orientationVector.x = Mathf.Cos(radianAngle);
		_orientationVector.y = Mathf.Sin(radianAngle);
	}
	
	public Genome CarryingGenome {
		get {
			return _carryingGenome;
		}
		set {
			_carryingGenome = value;
		}
	}
	
	
	public MCell TargetCell {
		get {
			return _targetCell;
		}
		set {
			_targetCell = value;
		}
	}
	
	public MCell ParentCell {
		get {
			return _parentCell;
		}
		set {
			_parentCell = value;
		}
	}

    public float AttackMultiplier {
        get
        {
            return _attackMultiplier;
        }
        set
        {
            _attackMultiplier = value;
        }
    }
	
    public float SpeedMultiplier {
        get
        {
            return _speedMultiplier;
        }
        set
        {
            _speedMultiplier = value;
        }
    }

    void OnDespawned() {
        // Puts the scale reference back to 50 for the next spawn.
        virScaleRef.transform.localScale = new Vector3(50, 50, 50);

    }


    public void setVirScaleRef(float scale) {
        virScaleRef.transform.localScale = new Vector3(scale, scale, scale);
    }
}
