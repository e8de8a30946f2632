/*
 * Runs the game's short-lived sprite particles through shared static state. Init must run first:
 * it stores the default parent and prefab and creates the list, and EmitParticle does nothing
 * until then. Each Update advances every live particle by a frame-scaled step and destroys those
 * that report they have left the play area. The two burst helpers only build settings tables and
 * hand them to EmitParticle.
 */
using System.Collections;
using UnityEngine;

public class BPEffects : MonoBehaviour
{
	public static GameObject effectHolder;
	public static GameObject particlePrefab;
	
	public static ArrayList particles = null;
	
	public static Vector2 speedScale;

	public static bool inited = false;

	public static void Init(GameObject holder, GameObject prefab)
	{
		inited = true;
		
		effectHolder = holder;
		particlePrefab = prefab;
		
		particles = new ArrayList();
		
		// Scales particle motion to the screen against a 432 by 768 reference, so an
		// 864-pixel-wide screen gives an x scale of 2.
		speedScale = new Vector2(Screen.width/432f, Screen.height/768f );
	}
	
	public static void Update()
	{
		if(particles == null)
			return;
		
		// Converts the frame time to ms and divides by 16.6, so a 16.6 ms frame gives 1 and a 33.2
		// ms frame gives 2.
		float delta = Time.deltaTime * 1000 / 16.6f;
		
		// Iterates backwards so RemoveAt does not shift entries that have not been visited yet.
		for (int i = particles.Count - 1; i >= 0; i-- )
		{
			
			var isEnd = ( (BPParticle)particles[i] ).UpdateMe(delta);
			if ( isEnd )
			{
				GameObject ob = ( (BPParticle)particles[i] ).gameObject;
				particles.RemoveAt( i );
				
				Destroy(ob);
			}
		}
		
	}
	
	public static void EmitParticle(Hashtable settings, GameObject holder = null)
	{
		if(!inited)
			return;
		
		if(holder == null)
			holder = effectHolder;
		
		
		// The prefab must carry a BPParticle component, which SetData then fills from the
		// settings.
		GameObject part = Instantiate(particlePrefab);
		part.transform.SetParent(holder.transform);
		part.transform.localScale =  Vector3.one;
		
		BPParticle bpPart = part.GetComponent<BPParticle>();
		bpPart.SetData(settings);
		
		particles.Add(bpPart);
	}
	
		
	public static void ExplosionEffect(Vector3 position, Sprite sprite)
	{
		for(int i = 0; i < 11; i++)
		{
			float xVel = UnityEngine.Random.Range(-2.0f, 2f);
			float yVel = UnityEngine.Random.Range(8.0f, 22f);
			
			Hashtable settings = new Hashtable();
			settings.Add("position", position);
			settings.Add("sprite", sprite);
			settings.Add("scale", UnityEngine.Random.Range(1.0f, 1.5f));
			settings.Add("velocity", new Vector2(xVel, yVel));
			
			EmitParticle(settings);
		}
		
	}
	
	public static void BuyBusinessEffect(Vector3 position, Sprite sprite, int direction = 1)
	{
		for(int i = 0; i < 4; i++)
		{
			// The direction flips the sideways drift, so -1 sends the coins left.
			float xVel = UnityEngine.Random.Range(1.0f, 4f) * direction;
			float yVel = UnityEngine.Random.Range(4.0f, 10f);
			
			Hashtable settings = new Hashtable();
			settings.Add("position", position);
			settings.Add("sprite", sprite);
			settings.Add("scale", UnityEngine.Random.Range(1.0f, 1.5f));
			settings.Add("velocity", new Vector2(xVel, yVel));
			
			EmitParticle(settings);
		}
		
	}

}
