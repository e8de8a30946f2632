/*
 * Moves a single particle. SetData reads its start state from a settings table, and UpdateMe
 * moves, accelerates and spins it per scaled frame, returning true once it leaves the bounds so
 * the owner can destroy it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BPParticle : MonoBehaviour
{

	int cnt = 100;
	static float gravity = 0.2f;
	float ownGravity;
	
	Hashtable settings;
	
	public Image image;
	Vector2 velocity;
	Vector3 rotation;

	void Start()
	{
		

	}

	public void SetData(Hashtable s)
	{
		
		settings = s;

		// Position, velocity, scale and sprite are required keys; rotation and gravity are
		// optional.
		Vector3 pos = (Vector3)settings["position"];
		velocity = (Vector2)settings["velocity"];

		gameObject.transform.position = pos;

		rotation = new Vector3(0, 0, Random.Range(-2f, 2f));
		
		if(settings.ContainsKey("rotation"))
		{
			rotation = (Vector3)settings["rotation"];
		}
		
		
		ownGravity = gravity;
		if(settings.ContainsKey("gravity"))
		{
			// The value must be a boxed float; a boxed double would make this cast throw.
			ownGravity = (float)settings["gravity"];
		}
		
		// Divided here and multiplied by the same scale in UpdateMe, so velocity.y still drops by
		// the raw gravity, e.g. 0.2, per frame unit.
		ownGravity /= BPEffects.speedScale.y;
		

		float scale = (float)settings["scale"];

		image.transform.localScale = new Vector3(scale, scale, 0);
		image.sprite = (Sprite)settings["sprite"];
		
		image.SetNativeSize();
	}



	public bool UpdateMe(float frames)
	{
		velocity.y -= ownGravity * frames * BPEffects.speedScale.y;
		
		gameObject.transform.Translate(velocity.x * frames * BPEffects.speedScale.x, velocity.y * frames * BPEffects.speedScale.y, 0f);
		
		image.transform.Rotate(rotation * frames);

		if(gameObject.transform.position.y < -2200 ||
		  gameObject.transform.position.x < -500 || 
		  gameObject.transform.position.x > 1500 )
		{
			return true;
		}

		return false;
	}


}
