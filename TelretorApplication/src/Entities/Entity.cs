/*
 * The common base that gives every entity its Controller reference.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class Entity : Node
    {
        [Header("Entity references")]
        public Controller controller;
    }
}
