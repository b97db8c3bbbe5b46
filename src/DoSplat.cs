/*
 * Plays a splat effect facing back along the bullet's travel direction, colors the ball and basket
 * particles from their materials, adds the explode particles only in EXPLODE mode, and then
 * destroys itself after three seconds. triggerStart reads the public fields, so they must be set
 * before Start runs it.
 */
using UnityEngine;

public class DoSplat : MonoBehaviour
{
    public Vector3 directionOfBullet;
    public GameObject bullet;

    public Material matBall;
    public Material matBasket;

    public Material matBasketExplode;

    [SerializeField]
    private ParticleSystem _particleBall;

    [SerializeField]
    private ParticleSystem _particleBasket;

    [SerializeField]
    private ParticleSystem _particleBasketExplode;

    void Start ()
    {
		triggerStart();
	}

    public void triggerStart()
    {
        transform.forward = -directionOfBullet;

        _particleBall.startColor = matBall.color;
        _particleBasket.startColor = matBasket.color;
        if (GameState.GetInstance().gameMode == GameMode.EXPLODE)
        {
            _particleBasketExplode.startColor = matBasketExplode.color;
            _particleBasketExplode.Play();
        }

        Destroy(gameObject, 3f);
    }
}
