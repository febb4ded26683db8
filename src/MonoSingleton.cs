/*
 * Gives each subclass a static Instance that is set in Awake and cleared on destroy only if it
 * still refers to this object, plus a lazily cached transform.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour
	where T:MonoSingleton<T>
{
	public static T Instance;

	protected MonoSingleton () {}
	
	private Transform mTrans;
	public Transform m_cahchedTransform
	{
		get
		{
			if(mTrans==null){
				mTrans=transform;
			}
			return mTrans;
		}
	}
	
	protected virtual void Awake()
	{
		Instance=(T)this;
		DoMyAwake();
	}
	
	protected virtual void OnDestroy()
	{
		if(Equals(Instance)){
			Instance=null;
		}
	}
	
	public virtual void DoMyAwake(){}
}
