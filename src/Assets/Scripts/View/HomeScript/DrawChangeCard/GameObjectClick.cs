/*
 * Callback that receives the sending GameObject and returns nothing.
 */
using UnityEngine;

public delegate void GameObjectClick(GameObject _sender);
