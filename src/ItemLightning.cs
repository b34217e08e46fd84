/*
 * A lazily created singleton for a lightning effect. The first ActivateStatic call instantiates
 * the prefab and leaves Start to place it, later calls move and reshow the same instance, and an
 * animation event hides it when it finishes.
 */
using UnityEngine;

public class ItemLightning : MonoBehaviour
{
	private static ItemLightning _instance = null;
	public static ItemLightning Instance
	{
		get { return _instance; }
	}

	public static void ActivateStatic( Vector3 position)
	{
		if ( _instance == null)
		{
			GameObject _prefab = (GameObject)Resources.Load( "Spells/Prefabs/Item_Lightning");
			GameObject _instance_go = GameObject.Instantiate<GameObject>( _prefab);
			_instance = _instance_go.GetComponent<ItemLightning>();
			_instance._position = position;
		} else {
            _instance._position = position;
			_instance.ActivateStart();
		}
	}

	private Vector3 _position;

	void Awake()
	{
	}

	void Start()
	{
		this.ActivateStart();
	}

	public void ActivateStart()
	{
		this.gameObject.SetActive( true);
		this.transform.position = this._position;
	}

	public void Trigger_Animation_Finish()
	{
		this.gameObject.SetActive( false);
	}
}
