/*
 * Tracks incoming bullets in spawn order and tints one material slot of this object's renderer
 * with the shared material of the oldest one. Bullets are added at the back and removed from the
 * front, so the tint is refreshed only when the front changes. GameState events empty the list on
 * game over and restore the starting material on game start.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletTracker : MonoBehaviour
{

    private List<GameObject> _incomingBullets;

    [SerializeField]
    private Material _startingMat;

    [SerializeField]
    private int _materialIndex;

    private GameState _gameState;

    private Renderer _renderer;

    private void Awake()
    {
        _incomingBullets = new List<GameObject>();
        _renderer = GetComponent<Renderer>();
    }

    private void Start()
    {
        _gameState = GameState.GetInstance();
        _gameState.onGameOver.AddListener(ClearBullets);
        _gameState.onGameStart.AddListener(ClearCanonColor);
    }

    public void AddBullet(GameObject bulletToAdd)
    {
        _incomingBullets.Add(bulletToAdd);
        // Only a bullet added to an empty list becomes the new front, so later additions leave the
        // tint alone.
        if (_incomingBullets.Count == 1)
        {
            updateCanonColor();
            
        }

    }

    public void RemoveClosestBullet()
    {
        // Needs at least one tracked bullet; when none are left afterwards, the current tint is
        // kept.
        _incomingBullets.RemoveAt(0);

        if (_incomingBullets.Count > 0)
        {
            updateCanonColor();
        }
    }

    private void updateCanonColor()
    {
        Material[] mats = _renderer.materials;
        mats[_materialIndex] = _incomingBullets[0].GetComponent<Renderer>().sharedMaterial;
        _renderer.materials = mats;
    }

    public void ClearCanonColor()
    {
        Material[] mats = _renderer.materials;
        mats[_materialIndex] = _startingMat;
        _renderer.materials = mats;
    }

    public void ClearBullets()
    {
        _incomingBullets.Clear();
    }


}
