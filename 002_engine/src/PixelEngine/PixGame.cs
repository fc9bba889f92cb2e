/*
 * PixGame is the single game object: it keeps a list of objects that it updates and draws each
 * frame, and a map from collision group names to lists of collidable objects. Adding or removing
 * an object calls that object's AddedToGame or RemovedFromGame hook. PixCollidableObject uses
 * these hooks to register itself in a named group, and to unregister from it, through
 * PixGame.Instance. A collision query first tests bounding boxes and then, where masks exist,
 * looks for mask pixels with alpha 255 at the same world pixel. World-space draw calls subtract
 * the rounded camera position before passing coordinates to the game host. PixDrawable derives its
 * size from its image, source rectangle and scale, and PixText derives its size from font
 * measurement; BoundingBox uses that size.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;

namespace PixelEngine
{
	public class PixGame : PixGameBase
	{
		/// <summary>
		/// Set by the constructor, so Instance returns the most recently constructed game; objects
		/// reach the game only through it.
		/// </summary>
		private static PixGame instance = null;


		/// <summary>
		/// Update adds twice the delta on each unpaused update, whatever secondsElapsed is:
		/// cameraDX = 1.5 moves CameraX by 3 per update.
		/// </summary>
		private float cameraX = 0, cameraDX = 0;
		private float cameraY = 0, cameraDY = 0;

        /// <summary>
        /// Static, so it is shared by every PixGame; the constructor resets it to 6.
        /// </summary>
        private static int pixelScale;
        public static int PixelScale
        {
            get { return PixGame.pixelScale; }
            set { PixGame.pixelScale = value; }
        }

        public float CameraX
        {
            get { return cameraX; }
            set { cameraX = value; }
        }

        public float CameraDX
        {
            get { return cameraDX; }
            set { cameraDX = value; }
        }

        public float CameraY
        {
            get { return cameraY; }
            set { cameraY = value; }
        }

        public float CameraDY
        {
            get { return cameraDY; }
            set { cameraDY = value; }
        }


        public static PixGame Instance
		{
			get
			{
				return instance;
			}
		}


		/// <summary>
		/// Lists are created on first registration for a name and filled through AddSorted, so each
		/// list keeps that list's ordering rather than insertion order.
		/// </summary>
		private Dictionary< string, OrderedThreadSafeList< PixCollidableObject > > collisionGroups
			= new Dictionary< string, OrderedThreadSafeList< PixCollidableObject > >();

		/// <summary>
		/// Insertion order here is the order of both Update and DrawImages.
		/// </summary>
		private ThreadSafeList< PixObject > objects = new ThreadSafeList< PixObject >();


		public PixGame( int screenWidth, int screenHeight )
			: base( screenWidth, screenHeight )
		{
            PixelScale = 6;
            instance = this;
		}


		/// <summary>
		/// The object is appended before its hook runs, so AddedToGame already sees it in the
		/// game's list.
		/// </summary>
		public void AddObject( PixObject obj )
		{
			objects.AddLast( obj );
			obj.AddedToGame();
		}

		/// <summary>
		/// RemovedFromGame is called whatever Remove did, so a collidable unregisters from its
		/// group here.
		/// </summary>
		public void RemoveObject( PixObject obj )
		{
			objects.Remove( obj );
			obj.RemovedFromGame();
		}

		/// <summary>
		/// Each object is notified before the list is cleared, so collidables also leave their
		/// collision groups.
		/// </summary>
		public void RemoveAllObjects()
		{
			foreach( PixObject obj in objects )
			{
				obj.RemovedFromGame();
			}
			objects.Clear();
		}

		/// <summary>
		/// keepObject stays in the list and gets no RemovedFromGame call; every other object goes
		/// through RemoveObject and is notified.
		/// </summary>
		public void RemoveAllObjectsExcept( PixObject keepObject )
		{
			foreach( PixObject obj in objects )
			{
				//keepObject shouldn't get deleted here, because it's supposed to be in tact
                //in the next state too!
				if( obj != keepObject )
				{
					RemoveObject( obj );
				}
			}
		}
		
		
		/// <summary>
		/// The entity's CollisionGroup is the dictionary key, so it must be set and non-null before
		/// this call; AddedToGame(string) sets it first.
		/// </summary>
		public void RegisterForCollisions( PixCollidableObject entity )
		{
			OrderedThreadSafeList< PixCollidableObject > collisionGroup = null;
			if( !collisionGroups.TryGetValue( entity.CollisionGroup, out collisionGroup ) )
			{
				collisionGroup = new OrderedThreadSafeList< PixCollidableObject >();
				collisionGroups[ entity.CollisionGroup ] = collisionGroup;
			}

			collisionGroup.AddSorted( entity );
		}

		/// <summary>
		/// Indexes the dictionary directly, so an entity whose group name was never registered
		/// makes this throw KeyNotFoundException.
		/// </summary>
		public void UnregisterForCollisions( PixCollidableObject entity )
		{
			collisionGroups[ entity.CollisionGroup ].Remove( entity );
		}


		/// <summary>
		/// base.Update runs even while paused; pausing freezes only the camera movement and the
		/// object updates.
		/// </summary>
		public override void Update( float secondsElapsed )
		{
			base.Update( secondsElapsed );

			if( !Paused )
			{
				cameraX += cameraDX*2;
				cameraY += cameraDY*2;
				foreach( IUpdateable thing in objects )
					thing.Update( secondsElapsed );
			}
		}


		/// <summary>
		/// Distance is measured between top-left corners. Each closer hit lowers maxDistance, so
		/// the nearest one strictly under the original limit wins. Example: limit 10 and distances
		/// 8, 5, 7 give the object at 5. Returns null for an unknown group or when nothing lies
		/// within the limit.
		/// </summary>
		public PixCollidableObject FindClosest( PixCollidableObject entity,
			string collisionGroup, float maxDistance )
		{
			if( !collisionGroups.ContainsKey( collisionGroup ) ) return null;

			PixCollidableObject closest = null;
			foreach( PixCollidableObject other in collisionGroups[ collisionGroup ] )
			{
				float dist = entity.GetDistance( other );
				if( dist < maxDistance )
				{
					maxDistance = dist;
					closest = other;
				}
			}
			return closest;
		}

		/// <summary>
		/// Returns the first other member, in list order, that passes the pairwise check; returns
		/// null for an unknown group or when none collides.
		/// </summary>
		public PixCollidableObject CheckCollision( PixCollidableObject entity, string collisionGroup )
		{
			if( !collisionGroups.ContainsKey( collisionGroup ) ) return null;

			foreach( PixCollidableObject other in collisionGroups[ collisionGroup ] )
			{
				if( other != entity )
					if( CheckCollision( entity, other ) )
						return other;
			}
			return null;
		}

		/// <summary>
		/// Tests the caller's mask for entity against each member's own Mask; entity's own bounding
		/// box still limits the test.
		/// </summary>
		public PixCollidableObject CheckCollision( PixCollidableObject entity, PixMask mask, string collisionGroup )
		{
			if( !collisionGroups.ContainsKey( collisionGroup ) ) return null;

			foreach( PixCollidableObject other in collisionGroups[ collisionGroup ] )
			{
				if( other != entity )
					if( CheckCollision( entity, mask, other, other.Mask ) )
						return other;
			}
			return null;
		}


		/// <summary>
		/// Both objects must have collision enabled, and their boxes must overlap. With two masks,
		/// both must be opaque at one pixel. With one mask, any opaque pixel of it inside the
		/// overlap counts, so the masked object is passed first. With no mask, box overlap is
		/// enough.
		/// </summary>
		public bool CheckCollision( PixCollidableObject entity1, PixCollidableObject entity2 )
		{
			if( !(entity1.CollisionEnabled && entity2.CollisionEnabled) ) return false;

			if( entity1.BoundingBox.Intersects( entity2.BoundingBox ) )
			{
				if( entity1.Mask != null )
				{
					if( entity2.Mask != null )
						return IntersectPixels( entity1.BoundingBox, entity1.Mask,
							entity2.BoundingBox, entity2.Mask );
					else
						return IntersectPixels( entity1.BoundingBox, entity1.Mask,
							entity2.BoundingBox );
				}
				else
				{
					if( entity2.Mask != null )
						return IntersectPixels( entity2.BoundingBox, entity2.Mask,
							entity1.BoundingBox );
					else
						return true;
				}
			}
			else
				return false;
		}

		/// <summary>
		/// Both masks go straight to IntersectPixels, which reads both, so neither may be null.
		/// </summary>
		public bool CheckCollision( PixCollidableObject entity1, PixMask mask1,
			PixCollidableObject entity2, PixMask mask2 )
		{
			if( !(entity1.CollisionEnabled && entity2.CollisionEnabled) ) return false;

			if( entity1.BoundingBox.Intersects( entity2.BoundingBox ) )
				return IntersectPixels( entity1.BoundingBox, mask1, entity2.BoundingBox, mask2 );
			else
				return false;
		}

		/// <summary>
		/// Scans the overlap rectangle in world pixels; bottom and right are exclusive. Disjoint
		/// boxes give top &gt;= bottom or left &gt;= right, so no pixel is read and the result is
		/// false.
		/// </summary>
		public bool IntersectPixels( Rectangle rectangleA, PixMask maskA, Rectangle rectangleB, PixMask maskB )
		{
			// Find the bounds of the rectangle intersection
			int top = Math.Max( rectangleA.Top, rectangleB.Top );
			int bottom = Math.Min( rectangleA.Bottom, rectangleB.Bottom );
			int left = Math.Max( rectangleA.Left, rectangleB.Left );
			int right = Math.Min( rectangleA.Right, rectangleB.Right );
        
			// Check every point within the intersection bounds
			for( int y = top; y < bottom; y++ )
				for( int x = left; x < right; x++ )
				{
					// World pixel to mask index: subtract the box origin, add the mask offset, and
					// use MaskSpan as the row stride. Left 10, MaskOffsetX 4, x 12 gives column 6.
					PixColor color1 = maskA.MaskData[ (x - rectangleA.Left + maskA.MaskOffsetX) + (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan ];
					PixColor color2 = maskB.MaskData[ (x - rectangleB.Left + maskB.MaskOffsetX) + (y - rectangleB.Top + maskB.MaskOffsetY) * maskB.MaskSpan ];
					if( color1.A == 255 && color2.A == 255 )
					{
						// then an intersection has been found
						return true;
					}
				}
        
			// No intersection found
			return false;
		}
		
		/// <summary>
		/// Only A has a mask; B counts as solid, so any fully opaque pixel of A inside the overlap
		/// is a hit.
		/// </summary>
		public bool IntersectPixels( Rectangle rectangleA, PixMask maskA, Rectangle rectangleB )
		{
			// Find the bounds of the rectangle intersection
			int top = Math.Max( rectangleA.Top, rectangleB.Top );
			int bottom = Math.Min( rectangleA.Bottom, rectangleB.Bottom );
			int left = Math.Max( rectangleA.Left, rectangleB.Left );
			int right = Math.Min( rectangleA.Right, rectangleB.Right );
        
			// Check every point within the intersection bounds
			for( int y = top; y < bottom; y++ )
				for( int x = left; x < right; x++ )
				{
					PixColor color1 = maskA.MaskData[ (x - rectangleA.Left + maskA.MaskOffsetX) + (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan ];
					if( color1.A == 255 )
					{
						// then an intersection has been found
						return true;
					}
				}
        
			// No intersection found
			return false;
		}

		/// <summary>
		/// The circle's box is cut to ints with (int), which truncates toward zero, and is clamped
		/// to the rectangle. An opaque pixel hits if its centre lies strictly inside the radius.
		/// Example: circle (10,10) with r 2 scans x and y 8 to 11; pixel (11,10) has centre
		/// (11.5,10.5) at distance about 1.58, so it hits.
		/// </summary>
		public bool CircleIntersectsPixels( float circleX, float circleY, float radius, Rectangle rectangle, PixMask mask )
		{
			int top = Math.Max( (int)(circleY - radius), rectangle.Top );
			int bottom = Math.Min( (int)(circleY + radius), rectangle.Bottom );
			int left = Math.Max( (int)(circleX - radius), rectangle.Left );
			int right = Math.Min( (int)(circleX + radius), rectangle.Right );

			for( int y = top; y < bottom; y++ )
				for( int x = left; x < right; x++ )
				{
					PixColor color = mask.MaskData[ (x - rectangle.Left + mask.MaskOffsetX) + (y - rectangle.Top + mask.MaskOffsetY) * mask.MaskSpan ];
					if( color.A == 255 )
					{
						// then we have a hit
						if( (float)Math.Sqrt( (x + 0.5f - circleX)*(x + 0.5f - circleX) + (y + 0.5f - circleY)*(y + 0.5f - circleY) ) < radius )
							return true;
					}
				}
        
			// No intersection found
			return false;
		}


		/// <summary>
		/// Forwards both entities' bounding boxes and masks to the rectangle overload.
		/// </summary>
		public void GetIntersectionCenter( PixEntity entity1, PixEntity entity2, out float centerX, out float centerY )
		{
			GetIntersectionCenter( entity1.BoundingBox, entity1.Mask, entity2.BoundingBox, entity2.Mask,
				out centerX, out centerY );
		}

		/// <summary>
		/// The result is the mean world position of the pixel centres where both masks are opaque.
		/// With no such pixel, both totals are 0 and the float division yields NaN, so call this
		/// only after a collision has been found.
		/// </summary>
		public void GetIntersectionCenter( Rectangle rectangleA, PixMask maskA, Rectangle rectangleB, PixMask maskB, out float centerX, out float centerY )
		{
			centerX = 0;
			centerY = 0;
			int numPixels = 0;
        
			AccumulateIntersectionCenter( rectangleA, maskA, rectangleB, maskB, ref centerX, ref centerY, ref numPixels );

			centerX /= numPixels;
			centerY /= numPixels;
		}

		/// <summary>
		/// Adds to the caller's running totals without resetting them, so several mask pairs can be
		/// summed before one division. Pixels (3,4) and (5,4) add 9 and 9 with a count of 2, which
		/// gives (4.5,4.5).
		/// </summary>
		public void AccumulateIntersectionCenter( Rectangle rectangleA, PixMask maskA, Rectangle rectangleB, PixMask maskB, ref float centerX, ref float centerY, ref int numPixels )
		{
			// Find the bounds of the rectangle intersection
			int top = Math.Max( rectangleA.Top, rectangleB.Top );
			int bottom = Math.Min( rectangleA.Bottom, rectangleB.Bottom );
			int left = Math.Max( rectangleA.Left, rectangleB.Left );
			int right = Math.Min( rectangleA.Right, rectangleB.Right );
        
			// Check every point within the intersection bounds
			for( int y = top; y < bottom; y++ )
				for( int x = left; x < right; x++ )
				{
					PixColor color1 = maskA.MaskData[ (x - rectangleA.Left + maskA.MaskOffsetX) + (y - rectangleA.Top + maskA.MaskOffsetY) * maskA.MaskSpan ];
					PixColor color2 = maskB.MaskData[ (x - rectangleB.Left + maskB.MaskOffsetX) + (y - rectangleB.Top + maskB.MaskOffsetY) * maskB.MaskSpan ];
					if( color1.A == 255 && color2.A == 255 )
					{
						centerX += x + 0.5f;
						centerY += y + 0.5f;
						numPixels++;
					}
				}
		}

		/// <summary>
		/// Uses the same scan as CircleIntersectsPixels but averages the hit pixel centres instead
		/// of stopping at the first one.
		/// </summary>
		public void GetCircleIntersectionCenter( float circleX, float circleY, float radius, Rectangle rectangle, PixMask mask, out float centerX, out float centerY )
		{
			centerX = 0;
			centerY = 0;
			int numPixels = 0;
        
			// Find the bounds of the rectangle intersection
			int top = Math.Max( (int)(circleY - radius), rectangle.Top );
			int bottom = Math.Min( (int)(circleY + radius), rectangle.Bottom );
			int left = Math.Max( (int)(circleX - radius), rectangle.Left );
			int right = Math.Min( (int)(circleX + radius), rectangle.Right );

			// Check every point within the intersection bounds
			for( int y = top; y < bottom; y++ )
				for( int x = left; x < right; x++ )
				{
					PixColor color = mask.MaskData[ (x - rectangle.Left + mask.MaskOffsetX) + (y - rectangle.Top + mask.MaskOffsetY) * mask.MaskSpan ];
					if( color.A == 255 )
					{
						// then we have a hit
						if( (float)Math.Sqrt( (x + 0.5f - circleX)*(x + 0.5f - circleX) + (y + 0.5f - circleY)*(y + 0.5f - circleY) ) < radius )
						{
							centerX += x + 0.5f;
							centerY += y + 0.5f;
							numPixels++;
						}
					}
				}

			// A plain Exception signals that no pixel qualified, so call this only after
			// CircleIntersectsPixels returns true.
			if( numPixels == 0 ) throw new Exception();

			centerX /= numPixels;
			centerY /= numPixels;
		}


		/// <summary>
		/// Two batches run in turn: world objects and then the current game state; then ClearDepth;
		/// then the user interface in its own batch, drawn last.
		/// </summary>
		public virtual void Draw()
		{
			gameHost.ClearScreen( backgroundColor );
			gameHost.BeginDrawImages( true );
			
			DrawImages();
			if( currentGameState != null ) currentGameState.Draw();
			
			gameHost.EndDrawImages();

			ClearDepth();

			gameHost.BeginDrawImages( false );
			
			userInterface.Draw();
            
			gameHost.EndDrawImages();
		}

		/// <summary>
		/// Objects draw in list order, and each one decides for itself whether and where to draw.
		/// </summary>
		public virtual void DrawImages()
		{
			foreach( PixObject obj in objects )
				obj.Draw();
		}

		/// <summary>
		/// x and the camera are rounded separately before subtracting, so the image lands on whole
		/// pixels: x 10.6 with CameraX 3.4 gives 11 - 3 = 8.
		/// </summary>
		public void DrawImage( PixImage image, float x, float y, float depth )
		{
			gameHost.DrawImage( image, (float)Math.Round( x ) - (float)Math.Round( CameraX ), (float)Math.Round( y ) - (float)Math.Round( CameraY ), depth, PixColor.White );
		}

		public void DrawImage( PixImage image, float x, float y, float depth, PixColor color )
		{
			gameHost.DrawImage( image, (float)Math.Round( x ) - (float)Math.Round( CameraX ), (float)Math.Round( y - CameraY ), depth, color );
		}

		public void DrawImage( PixImage image, float x, float y, float depth, PixColor color, float scale )
		{
			gameHost.DrawImage( image, (float)Math.Round( x ) - (float)Math.Round( CameraX ), (float)Math.Round( y ) - (float)Math.Round( CameraY ), depth, color, scale );
		}

		public void DrawImage( PixImage image, float x, float y, float depth, ref Rectangle srcRect )
		{
			gameHost.DrawImage( image, (float)Math.Round( x ) - (float)Math.Round( CameraX ), (float)Math.Round( y ) - (float)Math.Round( CameraY ), depth, ref srcRect, PixColor.White );
		}

		public void DrawImage( PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color )
		{
			gameHost.DrawImage( image, (float)Math.Round( x ) - (float)Math.Round( CameraX ), (float)Math.Round( y ) - (float)Math.Round( CameraY ), depth, ref srcRect, color );
		}

		public void DrawImage( PixImage image, float x, float y, float depth, ref Rectangle srcRect, PixColor color, float scale )
		{
			gameHost.DrawImage( image, (float)Math.Round( x ) - (float)Math.Round( CameraX ), (float)Math.Round( y ) - (float)Math.Round( CameraY ), depth, ref srcRect, color, scale );
		}

		/// <summary>
		/// destRect is copied, so the caller's rectangle, passed by ref, is not shifted by the
		/// camera.
		/// </summary>
		public void DrawImage( PixImage image, float depth, ref Rectangle srcRect, ref Rectangle destRect )
		{
			Rectangle camRect = destRect;
			camRect.X -= (int)Math.Round( CameraX );
			camRect.Y -= (int)Math.Round( CameraY );
			gameHost.DrawImage( image, depth, ref srcRect, ref camRect, PixColor.White );
		}

		/// <summary>
		/// Text gets the same rounded camera shift as images; the font itself draws the string.
		/// </summary>
		public void DrawText( StringBuilder text, PixFont font, float x, float y, float depth, PixColor color, float scale )
		{
			font.DrawString( text, (float)Math.Round( x ) - (float)Math.Round( CameraX ), (float)Math.Round( y ) - (float)Math.Round( CameraY ), depth, color, scale );
		}
	}


    /// <summary>
    /// An in-game object.
    /// </summary>
    public class PixObject : IInitializable, IDrawable, IUpdateable
    {
        /// <summary>
        /// This function is called when the object is initialized.
        /// </summary>
        public virtual void Initialize() { }

        /// <summary>
        /// This function is called each update cycle.
        /// </summary>
        /// <param name="secondsElapsed">The number of seconds that have
        /// elapsed since the last update</param>
        public virtual void Update( float secondsElapsed ) { }

        /// <summary>
        /// This function is called when the object needs to draw itself.
        /// </summary>
        public virtual void Draw() { }

        /// <summary>
        /// This function is called on each of your in-game objects when the
        /// object is added to the game via the game's AddObject function.
        /// </summary>
        public virtual void AddedToGame() { }

        /// <summary>
        /// This function is called on each of your in-game objects when the
        /// object is removed from the game via the game's RemoveObject function.
        /// </summary>
        public virtual void RemovedFromGame() { }
    }


	/// <summary>
	/// An in-game object.
	/// </summary>
	public class PixCollidableObject : PixObject, IComparable
	{
		/// <summary>
		/// Null until AddedToGame(string) runs; RemovedFromGame uses null to skip unregistering.
		/// </summary>
		private string collisionGroup = null;
		private bool collisionEnabled = false;
		private float collisionPriority = 0;

		/// <summary>
		/// Top-left corner in world coordinates; BoundingBox and GetDistance both read these
		/// values.
		/// </summary>
		public float X;
		public float Y;

		/// <summary>
		/// Set by subclasses: PixDrawable sets them from its image or source rectangle, PixText
		/// from font measurement.
		/// </summary>
		protected float width;
		protected float height;

		protected PixMask mask;

		public float Width
		{
			get { return width; }
		}

		public float Height
		{
			get { return height; }
		}

		public PixMask Mask
		{
			get { return mask; }
			set { mask = value; }
		}

		public float CollisionPriority
		{
			get { return collisionPriority; }
			set { collisionPriority = value; }
		}
		
		public bool CollisionEnabled
		{
			get { return collisionEnabled; }
			set { collisionEnabled = value; }
		}

		public string CollisionGroup
		{
			get { return collisionGroup; }
			set { collisionGroup = value; }
		}


		/// <summary>
		/// Every field is truncated toward zero: X 3.9 with width 5.9 gives Left 3 and Width 5, and
		/// X -0.5 gives Left 0.
		/// </summary>
		public Rectangle BoundingBox
		{
			get
			{
				return new Rectangle( (int)X, (int)Y, (int)width, (int)height );
			}
		}


		public float MidX
		{
			get { return X + Width / 2; }
		}

		public float MidY
		{
			get { return Y + Height / 2; }
		}



		/// <summary>
		/// The group must be stored before registering, because RegisterForCollisions keys on
		/// CollisionGroup. Collisions are enabled only after registration. This overload does not
		/// override the base hook, so a subclass must call it itself.
		/// </summary>
		protected void AddedToGame( string collisionGroup )
		{
			base.AddedToGame();
			
			this.collisionGroup = collisionGroup;
			PixGame.Instance.RegisterForCollisions( this );
			
			collisionEnabled = true;
		}

		/// <summary>
		/// Unregisters only when a group was set, then clears it, so a second removal does not try
		/// to unregister again.
		/// </summary>
		public override void RemovedFromGame()
		{
			base.RemovedFromGame();

			if( collisionGroup != null )
			{
				PixGame.Instance.UnregisterForCollisions( this );
				collisionGroup = null;
			}
		}


		/// <summary>
		/// Euclidean distance between top-left corners, not between MidX and MidY.
		/// </summary>
		public float GetDistance( PixCollidableObject otherObject )
		{
			return (float)Math.Sqrt( (X - otherObject.X) * (X - otherObject.X) + (Y - otherObject.Y) * (Y - otherObject.Y) );
		}

		/// <summary>
		/// Orders objects by CollisionPriority; the cast throws if obj is not a
		/// PixCollidableObject.
		/// </summary>
		public int CompareTo( object obj )
		{
			return CollisionPriority.CompareTo( ((PixCollidableObject)obj).CollisionPriority );
		}
	}


	/// <summary>
	/// An in-game object.
	/// </summary>
	public class PixDrawable : PixCollidableObject
	{
		private PixImage image;
		private Rectangle srcRectangle;

		public float Depth = 0.5f;

		private bool haveSrcRectangle = false;

		private PixColor color = PixColor.White;

		private bool drawAbsolute = false;
		private bool visible = true;
		private float scale = 1;

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Setting an image drops any source rectangle and sizes the object to the whole image
		/// times scale; null gives size 0.
		/// </summary>
		public PixImage Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
				if( image == null )
					width = height = 0;
				else
				{
					width = image.Width * scale;
					height = image.Height * scale;
				}
				srcRectangle = Rectangle.Empty;
				haveSrcRectangle = false;
			}
		}

		/// <summary>
		/// The size is recomputed from the source rectangle if one is set, otherwise from the
		/// image; with neither, the size is left unchanged.
		/// </summary>
		public float Scale
		{
			get { return scale; }
			set
			{
				scale = value;
				if( haveSrcRectangle )
				{
					width = srcRectangle.Width * scale;
					height = srcRectangle.Height * scale;
				}
				else if( image != null )
				{
					width = image.Width * scale;
					height = image.Height * scale;
				}
			}
		}

		/// <summary>
		/// The size follows the rectangle times scale: 16x8 at scale 2 gives 32x16.
		/// </summary>
		public Rectangle SrcRectangle
		{
			get { return srcRectangle; }
			set
			{
				srcRectangle = value;
				width = srcRectangle.Width * scale;
				height = srcRectangle.Height * scale;
				haveSrcRectangle = true;
			}
		}


		public PixColor Color
		{
			get { return color; }
			set { color = value; }
		}

		public bool DrawAbsolute
		{
			get { return drawAbsolute; }
			set { drawAbsolute = value; }
		}


		/// <summary>
		/// Clears only the flag; the size keeps the rectangle's dimensions until Image or Scale is
		/// next set.
		/// </summary>
		public void ClearSrcRectangle()
		{
			haveSrcRectangle = false;
		}


		/// <summary>
		/// Hidden objects draw nothing. The stored Color is passed through FromNonPremultiplied on
		/// every draw. drawAbsolute selects the Absolute call in place of the camera-shifted
		/// DrawImage.
		/// </summary>
		public override void Draw()
		{
			if( !visible ) return;
			if( haveSrcRectangle )
				if( drawAbsolute )
					PixGame.Instance.DrawImageAbsolute( Image, X, Y, Depth, ref srcRectangle, PixColor.FromNonPremultiplied( color ), scale );
				else
					PixGame.Instance.DrawImage( Image, X, Y, Depth, ref srcRectangle, PixColor.FromNonPremultiplied( color ), scale );
			else
				if( drawAbsolute )
					PixGame.Instance.DrawImageAbsolute( Image, X, Y, Depth, PixColor.FromNonPremultiplied( color ), scale );
				else
					PixGame.Instance.DrawImage( Image, X, Y, Depth, PixColor.FromNonPremultiplied( color ), scale );
		}
	}

	public class PixText : PixCollidableObject
	{
		public float Depth = 0.5f;

		/// <summary>
		/// One builder is reused for the object's whole life; Clear and Text empty it in place.
		/// </summary>
		private StringBuilder stringBuilder;
		private PixFont font;

		private PixColor color = PixColor.White;

		private bool drawAbsolute = false;

		private float scale = 1;
		
		/// <summary>
		/// The size is measured again with the new font.
		/// </summary>
		public PixFont Font
		{
			get { return font; }
			set
			{
				font = value;
				UpdateSize();
			}
		}

		public PixColor Color
		{
			get { return color; }
			set { color = value; }
		}

		public float Scale
		{
			get { return scale; }
			set
			{
				scale = value;
				UpdateSize();
			}
		}

		/// <summary>
		/// Clears the builder, appends the new value, then measures again.
		/// </summary>
		public string Text
		{
			get { return stringBuilder.ToString(); }
			set
			{
				Clear();
				stringBuilder.Append( value );
				UpdateSize();
			}
		}

		public bool DrawAbsolute
		{
			get { return drawAbsolute; }
			set { drawAbsolute = value; }
		}

		public int Length
		{
			get { return stringBuilder.Length; }
		}


		/// <summary>
		/// Takes DefaultFont from PixGame.Instance, so a game must be constructed before any
		/// PixText. Nothing is measured here, so the size stays 0 until text is added.
		/// </summary>
		public PixText()
			: base()
		{
			stringBuilder = new StringBuilder();
			font = PixGame.Instance.DefaultFont;
		}

		public PixText( string text )
			: base()
		{
			stringBuilder = new StringBuilder();
			font = PixGame.Instance.DefaultFont;
			stringBuilder.Append( text );
			UpdateSize();
		}


		/// <summary>
		/// Sets the size to 0 directly instead of measuring the empty builder.
		/// </summary>
		public void Clear()
		{
			width = height = 0;
			stringBuilder.Remove( 0, stringBuilder.Length );
		}

		public void Append( string text )
		{
			stringBuilder.Append( text );
			UpdateSize();
		}

		public void Append( char c )
		{
			stringBuilder.Append( c );
			UpdateSize();
		}

		public void Append( int number )
		{
			PixUtil.AppendNumber( stringBuilder, number );
			UpdateSize();
		}
		public void Append( int number, int minDigits )
		{
			PixUtil.AppendNumber( stringBuilder, number, minDigits );
			UpdateSize();
		}
		/// <summary>
		/// Writes the sign, the integer part, a point, then the fraction times 10^sigDigits,
		/// floored. -3.14159 with 2 gives intPart 3 and fraction 14; floor truncates, so 2.999
		/// gives 99, not 100.
		/// </summary>
		public void Append( float number, int sigDigits )
		{
			if( number < 0 )
			{
				stringBuilder.Append( '-' );
				number = -number;
			}
			int intPart = (int)Math.Floor( number );
			PixUtil.AppendNumber( stringBuilder, intPart );
			stringBuilder.Append( '.' );
			PixUtil.AppendNumber( stringBuilder, (int)Math.Floor( (number - intPart) * Math.Pow( 10, sigDigits ) ), sigDigits );
			UpdateSize();
		}


		/// <summary>
		/// Measures the whole builder at the current scale into width and height, which BoundingBox
		/// then uses.
		/// </summary>
		private void UpdateSize()
		{
			font.MeasureString( stringBuilder, scale, out width, out height );
		}


		/// <summary>
		/// Has no visibility flag. drawAbsolute picks the Absolute call; otherwise DrawText applies
		/// the camera shift.
		/// </summary>
		public override void Draw()
		{
			if( drawAbsolute )
				PixGame.Instance.DrawTextAbsolute( stringBuilder, font, X, Y, Depth, PixColor.FromNonPremultiplied( color ), scale );
			else
				PixGame.Instance.DrawText( stringBuilder, font, X, Y, Depth, PixColor.FromNonPremultiplied( color ), scale );
		}
	}
}
