using UnityEngine;

/// Serves as the location of asynchronous operations
public class UiAsyncOperator : MonoBehaviour {
}
