/*
 * Pools coin objects and flies bursts of them toward a target. Activate takes coins from the pool,
 * or instantiates new ones, and gives each two waypoints: a random point around the start, then
 * the final point at 30% of the coin's speed. It groups each burst into a DataCoinsPack. Update
 * steps every coin, returns finished coins (state 2) to the pool, and plays a gather sound on
 * every fourth coin. It also fires the shared callback once per pack and drops packs once they are
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leg of a coin's flight: the target point, the speed to move at and a damping value handed to
/// ItemCoin.
/// </summary>
public class DataCoinMove {

	public Vector3 point;
	public float speed;

	public float damp;
	//.............................................
	public DataCoinMove() { }
	//.............................................
	public static DataCoinMove Create(Vector3 point, float speed, float damp = 0) {
		DataCoinMove pointMove = new DataCoinMove();
		pointMove.point = point;
		pointMove.speed = speed;
		pointMove.damp = damp;
		return pointMove; 
	}
	//.............................................
}

/// <summary>
/// One burst: arrayCoins holds only coins still flying, while totalCoins counts every coin ever
/// added.
/// </summary>
public class DataCoinsPack {

	public List<ItemCoin> arrayCoins;

	/// <summary>
	/// Counts coins that reached state 2; Update uses it to pace the gather sounds.
	/// </summary>
	public int coinsCallected;
	public int totalCoins;


	//.............................................
	public DataCoinsPack() {
	}
	//.............................................
	public static DataCoinsPack Create() {
		DataCoinsPack dataCoinsPack = new DataCoinsPack();
		dataCoinsPack.arrayCoins = new List<ItemCoin>();
		dataCoinsPack.coinsCallected = 0;
		dataCoinsPack.totalCoins = 0;
		dataCoinsPack.done = false;
		return dataCoinsPack;
	}
	//.............................................
	public void AddCoin(ItemCoin itemCoin) {
		arrayCoins.Add(itemCoin);
		totalCoins++;
	}
	//.............................................

	public bool done;

	/// <summary>
	/// Returns true only once per pack, as soon as fewer than half (integer division) are still
	/// flying, or when the pack empties; for 10 coins that is when 4 or fewer remain.
	/// </summary>
	public bool CanCallBack() {
		// An empty pack returns true once, unless the half-way call already did.
		if(arrayCoins.Count == 0 && !done) {
			done = true;
			return true;
		} else {
			// Integer division: with 5 coins half is 2, so this fires when 1 remains; with 1 coin
			// half is 0, so only the empty case can fire.
			if(arrayCoins.Count < (totalCoins / 2)) {
				if(!done) {
					done = true;
					return true;
				}
			}
		}

		return false;
	}

}


public class ControllerCoinParticles : MonoBehaviour {
	//...................................
	static ControllerCoinParticles _instance = null;

	public static ControllerCoinParticles Instance {
		get { return _instance; }
	}

	void Awake() {
		// A second instance destroys itself and leaves _instance on the live one.
		if(_instance != null && _instance != this) {
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
	}
	//...................................
	public GameObject prefabCoin;

	/// <summary>
	/// Both lists are created in Start, so Activate must not be called before Start runs.
	/// </summary>
	public List<DataCoinsPack> arrayCoinPacks;

	/// <summary>
	/// Idle coins ready for reuse; coins return here from Update when they reach state 2.
	/// </summary>
	public List<ItemCoin> arrayLibCoins;


	public float speedMin;
	public float speedMax;

	public float distanceMin;
	public float distanceMax;

	/// <summary>
	/// Destination for the two-argument Activate; the three-argument overload's parameter of the
	/// same name hides it.
	/// </summary>
	public Vector3 finalPoint;

	void Start() {

		arrayLibCoins = new List<ItemCoin>();
		arrayCoinPacks		 = new List<DataCoinsPack>();

		// Prewarms 15 hidden coins; CreateCoin makes more when these run out.
		for(int a = 0; a < 15; a++) {
			GameObject GO_Coin = Instantiate(prefabCoin, transform);
			ItemCoin coin = GO_Coin.GetComponent<ItemCoin>();
			coin.Hide();
			arrayLibCoins.Add(coin);
		}
	}
	//...............................................
	public void Activate(Vector3 position, int coins, Vector3 finalPoint) {
		DataCoinsPack dataCoinsPack = DataCoinsPack.Create();

		float angle;
		float distance = 10;
		float speed;

		float xc;
		float yc;

		for(int a = 0; a < coins; a++) {
			speed = Random.Range(speedMin, speedMax);
			distance = Random.Range(distanceMin, distanceMax);
			// Float overload, so the angle is any radian value from 0 to 2π.
			angle = Random.Range(0, Mathf.PI * 2);

			xc = Mathf.Cos(angle) * distance;
			yc = Mathf.Sin(angle) * distance;

			ItemCoin itemCoin = CreateCoin();
			// First leg: to a point distance away from the start at full speed, damping 0.1.
			// Second leg: to finalPoint at 30% speed, e.g. speed 10 gives 3.
			itemCoin.Activate(position, new DataCoinMove[] {
				DataCoinMove.Create(new Vector3(position.x + xc, position.y + yc, 0), speed, 0.1f),
				DataCoinMove.Create(finalPoint, speed * 0.3f, 0),
			});
			dataCoinsPack.AddCoin(itemCoin);
		}

		arrayCoinPacks.Add(dataCoinsPack);
	}
	//...............................................
	public void Activate(Vector3 position, int coins) {
		DataCoinsPack dataCoinsPack = DataCoinsPack.Create();

		float angle;
		float distance = 10;
		float speed;

		float xc;
		float yc;

		for(int a = 0; a < coins; a++) {
			speed = Random.Range(speedMin, speedMax);
			distance = Random.Range(distanceMin, distanceMax);
			angle = Random.Range(0, Mathf.PI * 2);

			xc = Mathf.Cos(angle) * distance;
			yc = Mathf.Sin(angle) * distance;

			ItemCoin itemCoin = CreateCoin();
			itemCoin.Activate(position, new DataCoinMove[] {
				DataCoinMove.Create(new Vector3(position.x + xc, position.y + yc, 0), speed, 0.1f),
				DataCoinMove.Create(finalPoint, speed * 0.3f, 0),
			});
			dataCoinsPack.AddCoin(itemCoin);
		}

		arrayCoinPacks.Add(dataCoinsPack);
	}
	//...............................................
	ItemCoin CreateCoin() {
		ItemCoin coin;
		
		if(arrayLibCoins.Count > 0) {
			coin = arrayLibCoins[0];
			arrayLibCoins.RemoveAt(0);
		} else {
			GameObject GO_Coin = Instantiate(prefabCoin, transform);
			coin = GO_Coin.GetComponent<ItemCoin>();
		}

		return coin;
	}
	//...............................................
	System.Action _callBackFinish;

	/// <summary>
	/// An iterator body runs only when the enumerator is advanced. Calling this without
	/// StartCoroutine or MoveNext stores nothing. The one callback is shared by all packs, and a
	/// later call replaces it.
	/// </summary>
	public IEnumerator SetCallback(System.Action callBackFinish) {
		_callBackFinish = callBackFinish;
		yield return null;
	}
	//...............................................
	void Update() {
		ItemCoin itemCoin;
		DataCoinsPack itempack;
		// Walks both lists backward so RemoveAt does not skip the next element.
		for(int a = arrayCoinPacks.Count - 1; a >= 0; a--) {
			itempack = arrayCoinPacks[a];
			for(int b = itempack.arrayCoins.Count - 1; b >= 0; b--) {
				itemCoin = itempack.arrayCoins[b];
				itemCoin.EnterFrame();
				if(itemCoin.state == 2) {
					itempack.arrayCoins.RemoveAt(b);
					arrayLibCoins.Add(itemCoin);
					itempack.coinsCallected++;

					// Each fourth coin in a pack (4, 8, 12 …) plays one of two sounds, chosen by
					// an int Range that returns 0 or 1.
					if(itempack.coinsCallected % 4 == 0) {
						if(Random.Range(0, 2) == 0) {
							ManagerSounds.PlayEffect("fx_gathercoins1");
						} else {
							ManagerSounds.PlayEffect("fx_gathercoins2");
						}
					}
				}
			}

			// CanCallBack runs before the empty check so an empty pack whose half-way call has not
			// fired still fires the callback before it is removed.
			if(itempack.CanCallBack()) {
				if(_callBackFinish != null) {
					_callBackFinish();
				}
			}

			if(itempack.arrayCoins.Count == 0) arrayCoinPacks.RemoveAt(a);
		}

	}
	//...............................................
}
