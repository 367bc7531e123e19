/*
 * A sprite that carries an index and a dre value.
 */
using JaltaBex;

namespace JaltaBex
{
    public class Flower: JaltaBexSprite
    {
        public int index;
        public int dre;
        public Flower(string name) : base(name)
        {

        }

    }
}
