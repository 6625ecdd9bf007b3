/*
 * Drives one pooled virion travelling from a parent cell to a target cell. The spawner sets
 * CarryingGenome, TargetCell and ParentCell and then calls init, which derives speed, turn rate,
 * pulse time and attack from the genome and picks an aim point near the target. Each frame, Update
 * pulses the sprite's stretch, ties forward speed to that stretch, steers toward the aim point and
 * away from other cells, and moves along the heading. The virion returns to the "GUIPool" pool
 * when it reaches its target, after damaging it, or after 30 seconds. Each exit decrements the
 * owning player's virionsOnScene count.
 */
using UnityEngine;
using PathologicalGames;

public class Virion : MonoBehaviour {
	private float _scaleYMin = 0.6f;
	private float _scaleYMax = 1.0f;
	private float _scaleXMin = 1.0f;
	private float _scaleXMax = 2.3f;
	
	private Cell _targetCell;
	private Vector2 _targetCellPos;
	
	private Genome _carryingGenome;
	private Cell _parentCell;
	
	/// <summary>
	/// Added to the target's position to give the aim point, so virions spread over the cell rather
	/// than converging on its centre.
	/// </summary>
	private Vector2 _offsetVector;
	private Vector2 _orientationVector;
	private float _orientationVectorAngle;
	
	private bool _scalingOut = true;
	
	private float _velocity;
    private float _angularVelocity;
    private float _speed;
	private float _angularSpeed;
	
	private float _scaleTime;
	
    private float _attack;
	
	private float _attackMultiplier = 1f ;
	private float _speedMultiplier = 1f ;
	
    private bool isActive = false;
	
	public float ttl = 0f; //virion time to live
	public GameObject virScaleRef;
	
	void Awake(){
		//init variables during first pass
		_offsetVector = new Vector2(0,0);
		_orientationVector = new Vector2(0, 0);
	}
	
	/// <summary>
	/// Requires CarryingGenome and TargetCell to be set first, since both are read here. Because it
	/// resets every field, the same pooled object can be reused.
	/// </summary>
	public void init(){
		//reset variables - called right after instantiation - and when reparenting the virion
		ttl = 0f;
		this.transform.FindChild("Vir2").GetComponent<SpriteRenderer>().color = Singleton<GameController>.Instance.virionColors[this._carryingGenome.GenomeColor];
		
		_velocity = 0;
        _speed = 0;
        _attack = 0;
        _angularVelocity = 0;
        _orientationVectorAngle = 0;
		_scaleTime = 0f;
		_attackMultiplier = 1f;
		_speedMultiplier = 1f;
		_angularSpeed = 0f;
		_scaleYMin = 0.6f; 
		_scaleYMax = 1.0f;
		_scaleXMin = 1.0f;
		_scaleXMax = 2.3f ;
				
        // With multiplier 1, genome Speed 0.5 gives 150 + 100 = 250, and the turn rate below
        // becomes 750.
        _speed = (150 + 200 * _carryingGenome.Speed) * _speedMultiplier ;
		_angularSpeed = _speed * 3.0f * _speedMultiplier;
        _scaleTime = 0.3f + _carryingGenome.Agility;
        _attack 	= 1.0f + 0.5f * _carryingGenome.Strength;
		_attack *= _attackMultiplier;
		
		// Starts each virion at a random point in its pulse: X between 1.0 and 2.3, Y between 0.6
		// and 1.0.
		float scaleX = _scaleXMin + (_scaleXMax - _scaleXMin) * Random.value ;
        float scaleY = _scaleYMax - (_scaleYMax - _scaleYMin) * Random.value ;
		this.transform.localScale = new Vector3 (scaleX, scaleY, 0);
		
		_targetCellPos = new Vector2(_targetCell.transform.position.x , _targetCell.transform.position.y);
		Vector3 cellPos = Singleton<CellsController>.Instance.getCellPos(this._targetCell.CellId);
		// Jitters the aim point by up to a quarter of the radius one way and just over half the
		// other way, along each axis.
		cellPos.x = cellPos.x + UnityEngine.Random.Range(-_targetCell.radius * 0.25f, _targetCell.radius * 0.55f);
		cellPos.y = cellPos.y + UnityEngine.Random.Range(-_targetCell.radius * 0.25f, _targetCell.radius * 0.55f);
		_offsetVector.x = _targetCellPos.x - cellPos.x;
		_offsetVector.y = _targetCellPos.y - cellPos.y;
		
		this.lookAt(_targetCellPos.x, _targetCellPos.y);
		
        isActive = true;
	}
	
	void Start() {
	}
	
	/// <summary>
	/// Order matters: updateMove sets the turn rate, Radar adds avoidance turns and may end the
	/// virion, and only then is the heading integrated and the virion moved along its local X axis.
	/// </summary>
	void Update () {
		//virion moves, etc
		if(isActive){
			updateMove();
			Radar();
			setOvAngle(this._orientationVectorAngle + this._angularVelocity * Time.deltaTime);			
		
			//rotate virion
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, this._orientationVectorAngle));
			//move virion forward
			transform.Translate(Vector3.right * this._velocity * Time.deltaTime);

			ttl += Time.deltaTime;
		}
	}
    
    public void updateMove(){
        //calculate new coordinates
		if(this._targetCell == null){
			return;
		}
        Vector2 targetPos = this._targetCellPos + this._offsetVector;
        Vector2 targetVector = (targetPos - (Vector2)this.transform.position).normalized;
        
        float scaleXDiff =0.0f;
        float scaleYDiff =0.0f;
        
        // Each stretch phase takes _scaleTime seconds. For example, Agility 0.2 gives 0.5 s for X
        // to grow from 1.0 to 2.3.
        scaleXDiff = 	(Time.deltaTime/_scaleTime) * (_scaleXMax - _scaleXMin);
        scaleYDiff = 	(Time.deltaTime/_scaleTime) * (_scaleYMax - _scaleYMin);
		
		if(this._scalingOut){	
			this.transform.localScale = new Vector3(this.transform.localScale.x + scaleXDiff, this.transform.localScale.y - scaleYDiff);
            if(this.transform.localScale.x >= _scaleXMax) {
				this._scalingOut = false;
				this.transform.localScale = new Vector3(_scaleXMax,_scaleYMin);
            }
			// Velocity follows the stretch fraction, at half speed while stretching. For example,
			// X = 1.65 is a fraction of 0.5, giving 0.25 of speed here and 0.5 of speed while
			// contracting.
			this._velocity = ((transform.localScale.x - _scaleXMin)/(_scaleXMax - _scaleXMin)) * this._speed / 2;
        } else { 
			this.transform.localScale = new Vector3(this.transform.localScale.x - scaleXDiff, this.transform.localScale.y + scaleYDiff);
			if(this.transform.localScale.x <= _scaleXMin) {
                this._scalingOut = true;
				this.transform.localScale = new Vector3(_scaleXMin,_scaleYMax);
            }
            this._velocity = ((this.transform.localScale.x - _scaleXMin)/(_scaleXMax - _scaleXMin)) * this._speed;
        }
		// The normal is the heading rotated 90° counterclockwise, so the dot product is the sine
		// of the angle to the target. A target to the left gives a positive, counterclockwise
		// turn, and the turn is zero when facing the target.
		float angleBetween = dot(this.normal(this._orientationVector), targetVector);
        this._angularVelocity = angleBetween * this._angularSpeed;
        
    }
    
    private void Radar(){
		// Virions still alive after 30 seconds are removed, and the owner's count is decremented
		// just as on a hit.
		if(ttl >= 30.0f)
		{
			isActive = false;
			Singleton<GameController>.Instance.getPlayerByGenome(_carryingGenome).virionsOnScene--;
			PoolManager.Pools["GUIPool"].Despawn(this.transform);
			return;
		}
        foreach(Cell cell in Singleton<CellsController>.Instance.GameCells.Values){
            float rad = cell.radius;
            Vector2 vector = (Vector2)(cell.position - this.transform.position);
            float distance = vector.sqrMagnitude;
            
            // Compares squared lengths, so a hit registers within about 1.05 radii of the target's
            // centre.
            if(cell.CellId == this._targetCell.CellId && distance <= rad*rad*1.1f ){
                cell.CellGetAttacked(_carryingGenome, _attack);
				isActive = false;
				Singleton<GameController>.Instance.getPlayerByGenome(_carryingGenome).virionsOnScene--;
				PoolManager.Pools["GUIPool"].Despawn(this.transform);
            }else if(cell.CellId != this._parentCell.CellId)
                this.bypassCell(vector, rad, distance);
        }
    }
    
    public void lookAt(float coordX, float coordY) {
		Vector2 pos = new Vector2(this.transform.position.x, this.transform.position.y);
		Vector2 target = new Vector2(coordX, coordY);
		Vector2 v = target - pos;
		float angle = this.getAngle(v);
        //set the direction the virion moves in
		this.setOvAngle(angle);
        //rotate the virion so it faces the target
        this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle-90));
    }
	
	
	/// <summary>
	/// Turns away from the side the cell lies on. The strength is speed·r²/d²: full speed at one
	/// radius, a quarter at two radii.
	/// </summary>
	public void bypassCell(Vector2 vector, float cellRadius, float distance){
        this._angularVelocity += (this.isLeft(this._orientationVector, vector)? -1 : 1) * _speed * (cellRadius*cellRadius) / distance;
    }
	
	private bool isLeft(Vector2 vector1, Vector2 vector2){
		// A zero cross product, meaning the cell is straight ahead, counts as left, so the virion
		// veers clockwise.
		return this.cross(vector1,vector2) >=0;
	}

	public float cross(Vector2 oVector, Vector2 vector){
		return oVector.x * vector.y - oVector.y * vector.x;
	}

	public Vector2 normal(Vector2 vec){
		return new Vector2(-vec.y, vec.x);
	}

	public float dot(Vector2 v1, Vector2 v2){
		return v1.x*v2.x + v1.y*v2.y;
	}

    /// <summary>
    /// Converts to degrees and maps negative results into the 0 to 360 range.
    /// </summary>
    public float getAngle(Vector2 vector){
        float angle = Mathf.Atan2(vector.y, vector.x)*(180/Mathf.PI);
        if (angle<0) {angle += 360;}
        return angle;
    }
    
    /// <summary>
    /// Keeps the angle and the unit heading vector in step; every heading change goes through here.
    /// </summary>
    public void setOvAngle(float angle){
        this._orientationVectorAngle = angle;
        float rad = angle*(Mathf.PI/180);
        this._orientationVector.x = Mathf.Cos(rad);
        this._orientationVector.y = Mathf.Sin(rad);
    }
	
	public Genome CarryingGenome{
		get { return _carryingGenome; }
		set { _carryingGenome = value; }
	}
	
	public Cell TargetCell{
		get { return _targetCell; }
		set { _targetCell = value; }
	}
	
	public Cell ParentCell{
		get { return _parentCell; }
		set { _parentCell = value; }
	}
	
	public float AttackMultiplier{
		get { return _attackMultiplier; }
		set { _attackMultiplier = value; }
	}
	
	public float SpeedMultiplier{
		get { return _speedMultiplier; }
		set { _speedMultiplier = value; }
	}
	
	/// <summary>
	/// Called when the pool despawns the virion; it restores the scale reference to 50 on every
	/// axis for the next spawn.
	/// </summary>
	void OnDespawned(){
		//when virion is deleted from scene, reset scale of scale ref
		virScaleRef.transform.localScale = new Vector3(50, 50, 50);
	}
	
	public void setVirScaleRef(float scale){
		virScaleRef.transform.localScale = new Vector3(scale, scale, scale);
	}
}
