namespace QuabeNix
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    /// <summary>
    /// A dino that does area damage to humans in a band ahead of it, in the lanes above and below
    /// its own.
    /// </summary>
    class Euoplocephalus : Dino
    {
        public override void update(int timer)
        {
            // Human types 11, 18, 19, 20 and 21 are immune to the upper-lane hit. That hit lands
            // only when the frame equals the animation count.
            foreach (Human hum in ActorManager.units)
                if (!hum.IsIdle && hum.type != 19 && hum.type != 21 && hum.type != 11 && hum.type != 18 && hum.type != 20 && this.Frame == this.anim.count && Game1.isBetween(hum.Position.X, this.Position.X, this.Position.X + this.anim.getModuleWidth() / 2) && Math.Abs(this.Position.Y - hum.Position.Y + 90) < 5)
                    hum.lives -= this.damage;

            // On frame 25 the lane below is hit once, with no type filter: only the update that
            // reached the frame has animTimer 0. The hit counts any human within half a module
            // width in front of the dino.
            if (this.Frame == 25 && this.animTimer == 0)
                foreach (Human hum in ActorManager.units)
                    if (Game1.isBetween(hum.Position.X, this.Position.X, this.Position.X + this.anim.getModuleWidth() / 2) && Math.Abs(this.Position.Y - hum.Position.Y - 90) < 5)
                        hum.lives -= this.damage;
            base.update(timer);
        }


        public Euoplocephalus(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack) : base(pos, vel, name, animWalk, animAttack) { }

        public override void Draw(SpriteBatch sb)
        {
            // The sprite is drawn a third of its module height lower. The base Draw call then
            // draws the dino a second time.
            sb.Draw(this.Anim.texture, this.Position + Vector2.UnitY * this.anim.getModuleHeight() / 3, new Rectangle?( this.Anim.getCurrentModuleRect(this.Frame)), this.color, 0, new Vector2(Anim.getModuleWidth() / 2, Anim.getModuleHeight()), 1, SpriteEffects.None, 0);
            base.Draw(sb);
        }
    }
}
