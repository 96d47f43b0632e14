/*
 * Callback taking a sender GameObject and a PlayerCard, inside namespace Config.
 */
using UnityEngine;

namespace Config
{
    public delegate void GameObjectPlayerCardClick(GameObject _sender, PlayerCard _card);
}
