/*
 * Generic base that creates one game object per booster type the first time Instance is read.
 * Apply only enables the component, and the subclass's OnEnable then runs the effect.
 */
using UnityEngine;
using UserInterface;

public class Booster<T>:MonoBehaviour where T:MonoBehaviour {
    private static T _instance;

    public static T Instance {
        get {
            if( _instance == null ) {
                var boosterObject = new GameObject( string.Format( "Booster-{0}", typeof(T) ) );
                _instance = boosterObject.AddComponent<T>();
            }
            return _instance;
        }
    }

    public void Apply() {
        enabled = true;
    }
}
