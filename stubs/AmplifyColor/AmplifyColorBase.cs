// Stands in for Amplify Color's colour-grading effect component (AmplifyColorBase): the renderer is not
// rebuilt, so it is a component that does nothing.
using UnityEngine;

public class AmplifyColorBase : MonoBehaviour
{
}
