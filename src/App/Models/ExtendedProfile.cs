/*
 * Extends ProfileRecord with three integers. Its copy constructor has the base copy every
 * inherited field first, then copies its own three.
 */
namespace App.Models
{
	using System;
	
	
	public class ExtendedProfile : ProfileRecord, ICloneable, IBinaryPacket
	{
		int alpha;
		
		int beta;
		
		int gamma;
		
		public ExtendedProfile()
		{
		}
		
		/// <summary>原型复制构造函数.</summary>
		public ExtendedProfile(ExtendedProfile a) : base(a)
		{
			this.alpha = a.alpha;
			this.beta = a.beta;
			this.gamma = a.gamma;
		}
		
		public int Alpha
		{
			get { return this.alpha; }
			set { this.alpha = value; }
		}
		
		public int Beta
		{
			get { return this.beta; }
			set { this.beta = value; }
		}
		
		public int Gamma
		{
			get { return this.gamma; }
			set { this.gamma = value; }
		}
		
		/// <summary>
		/// Overrides the base Clone, so cloning through a ProfileRecord reference still yields an
		/// ExtendedProfile with alpha, beta and gamma intact.
		/// </summary>
		public override object Clone()
		{
			var clone = new ExtendedProfile(this);
			return clone;
		}
	}
}
