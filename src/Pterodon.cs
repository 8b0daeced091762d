/*
 * A flying dino that carries a rock until an active unit of an eligible type is about 200 px to
 * its left, then drops it as a projectile moving left and accelerating downward. It draws the
 * carried rock and its own sprite offset 70 px down. While not idle, it damages its opponent after
 * each 1000 ms of contact, otherwise walks, and leaves a carcass when lives reach zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuabeNix
{
	class Pterodon : Dino
	{
		public bool released;
		public Pterodon(Vector2 pos, Vector2 vel, int name, Animation animWalk, Animation animAttack):base(pos,vel, name, animWalk, animAttack)
		{
			
				
			
		}
		public override void Draw(SpriteBatch sb)
		{
			if(!released)sb.Draw(PuyoScreen.t_rock, Position + new Vector2(PTERADON.ROCK_OFFSET_X, PTERADON.ROCK_OFFSET_Y), PuyoScreen.a_rock.getCurrentModuleRect(0), Color.White,
			                0, new Vector2((PuyoScreen.a_rock.getModuleWidth()/2),PuyoScreen.a_rock.getModuleHeight()),
			                1, SpriteEffects.None, 0);
			sb.Draw(Anim.texture, Position + Vector2.UnitY*70 , 
	        	        Anim.getCurrentModuleRect(Frame), color, 0,new Vector2((Anim.getModuleWidth()/2),Anim.getModuleHeight()),1,SpriteEffects.None,0);

		}
		public override void update(int timer)
		{
			if(!IsIdle)
			{
				
				foreach(Human enemy in ActorManager.units)
				{
					if(!released)
					{
					if(!enemy.IsIdle && enemy.type != 18 && enemy.type != 19 && enemy.type != 21)
					{
						// Example: a unit at X 300 and the pterodon at X 505 give |300+200-505| =
						// 5, which is under 10, so the rock drops. Setting released prevents any
						// later drop.
						if(Math.Abs(enemy.Position.X + 200 - Position.X) < 10f)
						{
							released = true;
							DinoProjectile rock = new DinoProjectile(Position + new Vector2(PTERADON.ROCK_OFFSET_X, PTERADON.ROCK_OFFSET_Y), -Vector2.UnitX*5,(int)DINO_NAME.ROCK, PuyoScreen.a_rock, PuyoScreen.a_rock);
						rock.acceleration = Vector2.UnitY;
						ActorManager.enemiesToAdd.Add(rock);
						break;
						}
					}
					}
				}
				
					if(opponent != null)
					{
				
					
						attackTimer += timer;
						if(attackTimer > 1000)
						{
							attackTimer = 0;
							opponent.lives -= damage;
							opponent = null;
								if(Game1.NextRandom(100) < 10) MusicManager.Play("dino_roar");
						}
					}
				else startWalk();
			// This check sits inside the not-idle block, so setting IsIdle makes the kill count
			// and carcass happen only once.
			if(lives <= 0)
			{
				
				IsIdle = true;
				if(!PuyoScreen.PLAY_AS_DINOS)Score.dinosKilled[type]++;
				ActorManager.addCarcass(Position, PuyoScreen.aBones);
			}
			
			if (anim != null)updateAnim(timer);
			
			}
		}
	}
}
