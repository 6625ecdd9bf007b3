/*
 * Holds one gene's six float stats plus a name and description, all set once by the constructor
 * and then freely mutable through properties, with a field-by-field equality check.
 */
using System;

public class Gene{
	private float _speed;
	private float _agility;
	private float _vitality;
	private float _strength;
	private float _defense;
	private float _injection;
	
	private string _name;
	private string _description;
	
	
	
	/// <summary>
	/// Argument order (speed, vitality, strength, defence, agility, injection) differs from the
	/// field order, so positional callers must follow this signature.
	/// </summary>
	public Gene (float speed, float vitality, float strength, float defence, float agility, float injection, string name, string description)
	{
			_speed = speed;
			_vitality = vitality;
			_strength = strength;
			_defense = defence;
			_agility = agility;
			_injection = injection;
		
			_name = name;
			_description = description;
		
	}

	public float Strength
	{
		get { return _strength;}
		set { _strength = value; }	
	}
	public float Defense
	{
		get { return _defense;}
		set { _defense = value; }	
	}
	public float Speed
	{
		get { return _speed;}
		set { _speed = value; }	
	}	
	
	
	public string Name
	{
		get { return _name;}
		set { _name = value; }	
	}
	public float Vitality
	{
		get { return _vitality;}
		set { _vitality = value; }	
	}
	public float Injection
	{
		get { return _injection;}
		set { _injection = value; }	
	}
	public float Agility
	{
		get { return _agility;}
		set { _agility = value; }	
	}
	public string Description
	{
		get { return _description;}
		set { _description = value; }	
	}
	
	/// <summary>
	/// Overload rather than override: only chosen for Gene-typed arguments, so object-typed calls
	/// keep reference equality. gene, _name and _description must be non-null; float.Equals treats
	/// NaN as equal to NaN.
	/// </summary>
	public Boolean Equals(Gene gene)
	{
		return _speed.Equals(gene._speed) && _strength.Equals(gene._strength) && _agility.Equals(gene._agility) && _defense.Equals(gene._defense) && _vitality.Equals(gene._vitality) && _injection.Equals(gene._injection) && _name.Equals(gene._name) && _description.Equals(gene._description);
	}
	
	
	
}
