/*
 * A plain holder for per-chicken tuning: total hp, walk speed, view and feed distances and height.
 */
using JaltaBex;
using Microsoft.Xna.Framework;

namespace JaltaBex
{
    public class ChickenConfig
    {
        public int totalHp;
        public float walkSpeed;
        public int viewDistance;
        public int feedDistance;
        public int height;

        public ChickenConfig()
        {
        }
    }
}
