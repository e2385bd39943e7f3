/*
 * Plain data holder for a duel move. It has a name, element and type string, an ambient flag, and
 * level, base damage, stamina and accuracy numbers, each exposed through a read-write property
 * with no checks.
 */
using UnityEngine;

public class DuelMove {
	private string _name;
	private string _element;
	private string _type;
	private bool _ambient;
	private int _level;
	private int _baseDamage;
	private int _stamina;
	private int _accuracy;

	/// <summary>
	/// Fills the strings with the text "null" rather than null references, and sets the rest to
	/// zero and false.
	/// </summary>
	public DuelMove(){
		_name = "null";
		_element = "null";
		_type = "null";
		_ambient = false;
		_level = 0;
		_baseDamage = 0;
		_stamina = 0;
		_accuracy = 0;
	}

	public DuelMove(string name, string element, string type, bool ambient, int level, int baseDamage, int stamina, int accuracy){
		_name = name;
		_element = element;
		_type = type;
		_ambient = ambient;
		_level = level;
		_baseDamage = baseDamage;
		_stamina = stamina;
		_accuracy = accuracy;
	}

	public string Name{
		get{return _name;}
		set{_name = value;}
	}
	public string Element{
		get{return _element;}
		set{_element = value;}
	}
	public string Type{
		get{return _type;}
		set{_type = value;}
	}
	public bool Ambient{
		get{return _ambient;}
		set{_ambient = value;}
	}
	public int Level{
		get{return _level;}
		set{_level = value;}
	}
	public int BaseDamage{
		get{return _baseDamage;}
		set{_baseDamage = value;}
	}
	public int Stamina{
		get{return _stamina;}
		set{_stamina = value;}
	}
	public int Accuracy{
		get{return _accuracy;}
		set{_accuracy = value;}
	}
}
