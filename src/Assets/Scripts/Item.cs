/*
 * Drives one growing particle item held in a reusable slot. Init spawns a prefab chosen by the
 * type set beforehand, gives it a random bright starting colour and a rotated goal colour, and
 * starts growth. Each frame, Update eases the colour toward the goal and recolours the particles
 * when the item is rare. It also widens the object until a release or the scale cap stops it.
 * GetCount reports a jittered particle count that the caller adds into a score.
 */
using UnityEngine;
	
public class Item : MonoBehaviour 
{
	private const float cMIN_COLOUR_SUM = 1.5f;
	private float mScalePercent = 0.002f;
	private const float cMAX_SCALE = 0.02f;
	
	private const float cCOLOUR_STEP = 0.1f;
	private const float cMAX_SPEED = 0.0025f;
	private const float cMIN_SPEED = 0.0005f;
	
	private Vector2 mItemDir;
	
	private Color mCurrColour;
	private Color mGoalColour;
	
	private GameObject mGameObject;	
	private int mItemType;
	private int mParticleCountOffset;
	private bool mIsRare;
	
	private float mSpeed;
	
	private ParticleSystem mPs;
	
	private bool mbReleased = true;
	
	void Start ()
	{
	}
	
	public void Init(int index)
	{
		// Slots are reused, so a new Init first destroys the object spawned by the previous Init.
		if (mGameObject != null) {
			Object.Destroy (mGameObject);
		}
		
		// The prefab is picked by mItemType, so SetType must run before Init.
		mGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/pItem_" + mItemType));
		
		mGameObject.name = "Item" + index;
		
		mScalePercent = 0.002f;
		UpdateScaling();
		
		mSpeed = Random.Range (cMIN_SPEED, cMAX_SPEED);
	
		mPs = (ParticleSystem)mGameObject.GetComponent("ParticleSystem");
		
		mParticleCountOffset = Random.Range(-50,50);
	
		// The third component is drawn from at least 1.5 minus the first two, which keeps the sum
		// near or above 1.5 for a bright colour. For example, 0.3 and 0.4 give a third value in
		// [0.8, 1].
		float minThird = cMIN_COLOUR_SUM;
        float[] a = 
		{
			Random.Range(0F, 1F),
			Random.Range(0F, 1F),
			0F
		};
       
		minThird -= a[0];
		minThird -= a[1];
		a[2] = Random.Range(minThird, 1F);
		
		// index1 picks the channel order, and each branch fills index2 and index3 so that the
		// three indices are a permutation of 0, 1 and 2.
		int index1 = Random.Range(0,2);
		int index2 = Random.Range(0,1);
		int index3 = 0;
		if (index2 == 0) {
			switch(index1) {
			case 0:  index2 = 1; index3 = 2; break;
			case 1:  index2 = 2; index3 = 0; break;
			case 2:  index2 = 0; index3 = 1; break;
			}
		}
		else {
			switch(index1) {
				case 0:  index2 = 2; index3 = 1; break;
				case 1:  index2 = 0; index3 = 2; break;
				case 2:  index2 = 1; index3 = 0; break;
			}
		}
		mCurrColour = new Color(a[index1], a[index2], a[index3], 1f);
		// The goal holds the same values shifted one channel over, so the hue drifts. For example,
		// (0.3, 0.4, 0.9) moves toward (0.4, 0.9, 0.3).
		mGoalColour = new Color(a[index2], a[index3], a[index1], 1f);
		
		mPs.startColor = new Color(a[index1], a[index2], a[index3], 1f);
		
		// Growth in Update runs only while this flag is false.
		mbReleased = false;
	}
	
	public void SetType(int typeIndex)
	{
		mItemType = typeIndex;
	}
	
	public void SetRare(bool Rare)
	{
		mIsRare = Rare;
	}
	
	public void setPos(Vector3 Pos)
	{
		mGameObject.transform.position = Pos;
		
	}
	
	public void release()
	{
		mbReleased = true;
	}
	
	public void Pop()
	{
	}
	
	
	void Update() 
	{
		if (mGameObject != null) {
			// Each channel closes a tenth of its remaining gap per frame, so 0.2 heading to 0.8
			// becomes 0.26, then 0.314.
			if (mCurrColour.r != mGoalColour.r) {
				mCurrColour.r = mCurrColour.r + (mGoalColour.r - mCurrColour.r) * cCOLOUR_STEP;
			}
			if (mCurrColour.g != mGoalColour.g) {
				mCurrColour.g = mCurrColour.g + (mGoalColour.g - mCurrColour.g) * cCOLOUR_STEP;
			}
			if (mCurrColour.b != mGoalColour.b) {
				mCurrColour.b = mCurrColour.b + (mGoalColour.b - mCurrColour.b) * cCOLOUR_STEP;
			}
	
			if (mIsRare == true) {
				// GetParticles fills the array and returns how many it copied, and only that many
				// are recoloured and written back.
				ParticleSystem.Particle[] particles = new ParticleSystem.Particle[mPs.particleCount+1];
				
				int numParticles = mPs.GetParticles(particles);
				for (int i = 0; i < numParticles; ++i) {
		                	particles[i].color = mCurrColour;
				} 
				mPs.SetParticles(particles, numParticles);
			}
			
			
			
			if (mbReleased == false)
			{
				// Starting from 0.002, the scale reaches the 0.02 cap after about 90 frames, then
				// is clamped and growth stops as if released.
				mScalePercent += 0.0002f;
				if (mScalePercent > cMAX_SCALE) {
					Pop();
					mScalePercent = cMAX_SCALE;
					mbReleased = true;
				}
				UpdateScaling();
			}
		}
	}
	
	void UpdateScaling()
	{
		Vector3 Scale = mGameObject.transform.localScale;
		// Only x and z follow the scale; y keeps its prefab value.
		Scale.x = mScalePercent;
		Scale.z = mScalePercent;
		mGameObject.transform.localScale = Scale;
	}
	
	public int GetCount()
	{
		if (mGameObject != null)	{
			if (mPs.particleCount != 0){
				// Adds the random offset from Init, between -50 and 49. For example, 120 particles
				// with offset -30 report 90. A missing object or zero particles report 0.
				return mPs.particleCount + mParticleCountOffset;
			}
			else return 0;
		}
		else return 0;
	}
}
