/*
 * Owns the list of active touch effects: it steps them each tick, draws them, and removes them by
 * surface, kind or component. AddEffect is the pooled way to start one: it keeps every instance it
 * has created in effectsBuffer_ and reuses one that is not currently active, so the pool grows
 * only to the peak number of effects alive at once.
 */
namespace surface
{
	using System;

	using TouchComponent = kairo.unity.surface.TouchComponent;
	using SurfaceBase = kairo.unity.surface.SurfaceBase;
	using Graphics = kairo.unity.ui.Graphics;
	using kairo.unity.util;
	using Log = kairo.unity.util.Log;
	using Config = kairo.common.cfg.Config;

	public class TouchEffectManager
	{
		/// <summary>
		/// Created lazily by GetInstance on the first call; the constructor is private.
		/// </summary>
		internal static TouchEffectManager instance_ = null;
		
		/// <summary>
		/// Active effects, in the order Draw renders them.
		/// </summary>
		public FastVector<TouchEffect> effects = new FastVector<TouchEffect>();
		private FastVector<TouchEffect> effectsBuffer_ = new FastVector<TouchEffect>();
		
		private TouchEffectManager(){
			
		}
		
		public static TouchEffectManager GetInstance()
		{
			if(instance_ != null){
				return instance_;
			}
			instance_ = new TouchEffectManager();
			return instance_;
		}
		
		public void Add(TouchEffect effect){
			effects.Add(effect);
		}

		public void Frame()
		{
			// Iterates backwards so that removing index i does not shift the elements still to be
			// visited.
			for(int i = this.effects.Size()-1; i >= 0; i--){
				bool isOver = this.effects.ElementAt(i).Frame();
				if(isOver){
					this.effects.RemoveElementAt(i);
				}
			}
		}
		
		public void Draw(Graphics g)
		{
			for(int i = 0; i < this.effects.Size(); i++){
				// Each effect draws inside its own try, so one failing effect is logged only when
				// Config.PRINT is set and the rest still draw.
				try {
					this.effects.ElementAt(i).Draw(g);
				}catch (Exception e) {
					if(Config.PRINT){
						Log.Info(e);
					}
				}
			}
		}
		
		public void Clear(){
			for(int i = this.effects.Size()-1; i >= 0; i--){
				RemoveEffect(i);
			}
			effects.RemoveAllElementsKeep();
		}
		
		public void RemoveEffect(TouchEffect effect){
			this.effects.RemoveElement(effect);
		}
		
		public void RemoveEffect(int index){
			this.effects.RemoveElementAt(index);
		}
		
		public void RemoveSurface(SurfaceBase surface){
			for(int i = this.effects.Size()-1; i >= 0; i--){
				if(this.effects.ElementAt(i).surface_ == surface){
					RemoveEffect(i);
				}
			}
		}
		
		public void RemoveId(int id){
			for(int i = this.effects.Size()-1; i >= 0; i--){
				if(this.effects.ElementAt(i).id_ == id){
					RemoveEffect(i);
				}
			}
		}
		
		public void RemoveComponentId(SurfaceBase surface, int componentId){
			for(int i = this.effects.Size()-1; i >= 0; i--){
				TouchEffect effect = this.effects.ElementAt(i);
				// TouchComponent.GetId derives the component id from the stored key; effects
				// created without a component keep key 0.
				if(effect.surface_ == surface && TouchComponent.GetId(effect.key_) == componentId){
					RemoveEffect(i);
				}
			}
		}
		
		public void RemoveComponentKey(SurfaceBase surface, long componentKey){
			for(int i = this.effects.Size()-1; i >= 0; i--){
				TouchEffect effect = this.effects.ElementAt(i);
				if(effect.surface_ == surface && effect.key_ == componentKey){
					RemoveEffect(i);
				}
			}
		}
		
		// effect
		public TouchEffect AddEffect(SurfaceBase surface, int id, float x, float y, TouchComponent component){
			return AddEffect(surface, id, x, y, component, null);
		}
		/// <summary>
		/// Reuses the first pooled effect not currently active, otherwise creates one and adds it
		/// to the pool; Init then fully resets it before activation.
		/// </summary>
		public TouchEffect AddEffect(SurfaceBase surface, int id, float x, float y, TouchComponent component, Object arg){
			TouchEffect effect = null;
			for(int i = 0; i < effectsBuffer_.Size(); i++){
				TouchEffect e = effectsBuffer_.ElementAt(i);
				if(effects.Contains(e)){
					continue;
				}
				effect = e;
				break;
			}
			if(effect == null){
				effectsBuffer_.Add(effect = new TouchEffect());
			}
			effect.Init(surface, id, x, y, component, arg);
			Add(effect);
			return effect;
		}
	}
}
