using UnityEngine;

// MOSCA
public class Fly : Enemy {
}
