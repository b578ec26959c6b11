/*
 * Declares an empty MonoBehaviour with no state or behaviour of its own.
 */
using UnityEngine;
using Mimic.Net.Http;

public class G2WPNSIOS : MonoBehaviour
{}
