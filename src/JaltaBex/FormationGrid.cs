/*
 * A formation grid cell sprite at ix, iy that toggles between two textures.
 */
using JaltaBex;

namespace JaltaBex
{
    public class FormationGrid:JaltaBexSprite
    {
        public int ix;
        public int iy;
        public bool isEnabled;
        public FormationGrid(string name) : base(name)
        {

        }

        public void changeEnabled() {
            this.isEnabled = !this.isEnabled;
            this.setEnabled(this.isEnabled);
        }

        /// <summary>
        /// Stores the flag and shows formation_large_2 when enabled, formation_large_1 otherwise.
        /// changeEnabled flips the flag through this method.
        /// </summary>
        public void setEnabled(bool b) {
            this.isEnabled = b;
            if (this.isEnabled) {
                this.texture = JaltaBexGame.getResource("formation_large_2");
            }else
            {
                this.texture = JaltaBexGame.getResource("formation_large_1");
            }
        }


        ~FormationGrid() {
            JaltaBexConsole.writeLine("### FormationGrid has deinit...");
        }
    }
}
