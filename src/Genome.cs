using System;
using UnityEngine;

/// <summary>
/// Stats shared by a player's cells. Cells have the same owner only when Equals holds.
/// </summary>
public class Genome
{
    float _speed;
    float _agility;
    float _vitality;
    float _strength;
    float _defense;
    float _injection;
    int _genomeColor;
    string _genomeName;

    public Genome()
    {
        this.RandomColor();
        // A number from 1 to 99999 as text. Equals compares names, so two genomes with identical
        // stats differ unless their names match.
        _genomeName = string.Empty + UnityEngine.Random.Range(1, 100000);
    }

    public int GenomeColor
    {
        get
        {
            return this._genomeColor;
        }
        set
        {
            this._genomeColor = value;
        }
    }

    public float Strength
    {
        get
        {
            return this._strength;
        }
        set
        {
            this._strength = value;
        }
    }

    public float Defense
    {
        get
        {
            return this._defense;
        }
        set
        {
            _defense = value;
        }
    }

    public float Speed
    {
        get
        {
            return this._speed;
        }
        set
        {
            _speed = value;
        }
    }

    public float Agility
    {
        get
        {
            return this._agility;
        }
        set
        {
            this._agility = value;
        }
    }

    public float Vitality
    {
        get
        {
            return this._vitality;
        }
        set
        {
            this._vitality = value;
        }
    }

    public float Injection
    {
        get
        {
            return this._injection;
        }
        set
        {
            this._injection = value;
        }
    }

    public string GenomeName
    {
        get
        {
            return this._genomeName;
        }
        set
        {
            this._genomeName = value;
        }
    }
	
    /// <summary>
    /// Appends a number to the name, so a clone never Equals its source even with the same stats.
    /// </summary>
    public Genome Clone()
    {
        return new Genome
        {
            _speed = this._speed,
            _strength = this._strength,
            _agility = this._agility,
            _defense = this._defense,
            _vitality = this._vitality,
            _genomeColor = this._genomeColor,
            _injection = this._injection,
            _genomeName = this._genomeName + UnityEngine.Random.Range(1, 1000)
        };
    }

    /// <summary>
    /// Exact float and name comparison. The argument must not be null.
    /// </summary>
    public bool Equals(Genome genome)
    {
        return _speed.Equals(genome._speed) && _strength.Equals(genome._strength) &&
               _agility.Equals(genome._agility)
               && _defense.Equals(genome._defense) && _vitality.Equals(genome._vitality) &&
               _injection.Equals(genome._injection) &&
               _genomeColor.Equals(genome._genomeColor) && _genomeName.Equals(genome._genomeName);
    }

    public void RandomColor()
    {
        // Integer Range excludes the upper bound, so colours run 1 to 5 when indexing cellColors.
        this._genomeColor = UnityEngine.Random.Range(1, 6);
    }

    public void Randomize(float gameDifficulty)
    {
        // Each stat is the difficulty plus up to 0.05. Injection and the name are left as they
        // were.
        this._speed = gameDifficulty + UnityEngine.Random.Range(0, 0.05f);
        this._strength = gameDifficulty + UnityEngine.Random.Range(0, 0.05f);
        this._agility = gameDifficulty + UnityEngine.Random.Range(0, 0.05f);
        this._defense = gameDifficulty + UnityEngine.Random.Range(0, 0.05f);
        this._vitality = gameDifficulty + UnityEngine.Random.Range(0, 0.05f);
        RandomColor();
    }

    private void initGenome()
    {
        this._speed = 0.0f;
        this._agility = 0.0f;
        this._vitality = 0.0f;
        this._strength = 0.0f;
        this._defense = 0.0f;
        this._injection = 0.0f;
        this._genomeName = string.Empty;
    }

    public int getGenomePoints()
    {
        float cost = 0;
        cost += this.Agility;
        cost += this.Strength;
        cost += this.Speed;
        cost += this.Defense;
        cost += this.Vitality;

        // Injection is not counted. Stats summing to 0.72 cost 7 points.
        return Mathf.RoundToInt(cost * 10);
    }

    public override string ToString()
    {
        return String.Format(
            "Speed: {0}%, Attack: {1}%, Defence: {2}%, Vitality: {3}%, Agility: {4}%, Injection: {5}%, Name: {6}%",
            (this._speed*100).ToString("0.00"), (this._strength*100).ToString("0.00"), (this._defense*100).ToString("0.00"),
            (this._vitality*100).ToString("0.00"), (this._agility*100).ToString("0.00"),
            (this._injection*100).ToString("0.00"), this._genomeName);
    }

}
