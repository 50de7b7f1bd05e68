using UnityEngine;

public class CounterEffect : MonoBehaviour
{
}
