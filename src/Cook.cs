/*
 * A human that, after more than 7000 ms of update time walking right of the spawn point, plays its
 * attack animation and adds a type 18 food unit when that ends.
 */
using Microsoft.Xna.Framework;

namespace QuabeNix
{
	class Cook : Human
	{
		int walkingTime;
		
		public Cook(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack, int strength):base(pos,vel,name, animWalk, animAttack, strength)
		{	
		}
		
		public override void update(int timer)
		{
			
			// The timer only runs while not attacking, and reset() zeroes it.
			if(!attacking && Position.X > PuyoScreen.spawnPoint.X) walkingTime += timer;
			
			if (walkingTime > 7000)
			{
				state = 1;
				walkingTime = 0;
					anim = a_attack;
					Frame = 0;
			}
			
			if(state == 1 && Frame == anim.count - 1)
			{
				ActorManager.addUnit(18, Position, PuyoScreen.a_food, PuyoScreen.a_food,0);
				Frame = 0;
					anim= a_walk;
					state = 0;
			}
			
				
			base.update(timer);
		}
		
		public override void reset()
		{
			walkingTime = 0;
			base.reset();
		}
		
	}
}
