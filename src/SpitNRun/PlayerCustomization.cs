/*
 * Holds one outfit: a gender plus optional hair, shorts, shoe, hand and hat items, with empty
 * slots stored as null. Combine and Remove build a new instance with one slot changed, and
 * Contains reports whether an item, or a slot's terminator meaning empty, is worn.
 * GetItemsForPersistOperations saves six ints and hands over _createLoadedConfig, which reads the
 * same layout back and looks up each ID in PlayerCustomizationItems. GetId packs the IDs into one
 * cached long that PlayerCustomizer compares to skip reapplying.
 */
using CalbeVio.Persistence;
using UnityEngine;
using System.Collections.Generic;

namespace SpitNRun {
	public class PlayerCustomization {

        #region initialisation
        /// <summary>
        /// long.MaxValue marks the ID as not yet computed, and packed values stay far below it;
        /// _createLoadedConfig resets it because it rewrites the slots.
        /// </summary>
        private long _cachedId = long.MaxValue;

		public PlayerCustomization(Gender gend, CustomHair hair = null, CustomShort shorts = null, CustomShoe shoe = null, CustomHand hand = null, CustomHat hat = null) {

			gender		= gend;
			hairConfig  = hair;
			shortConfig = shorts;
			shoeConfig  = shoe;
			handConfig  = hand;
			hatConfig	= hat;

			// insert default girl haircut
			if (gend == Gender.Girl && hatConfig == null) {
				// Only a null hat is replaced here: a girl given a None hat skips this step, and
				// the None check below turns her hat into null, so she ends up with no hat.
				hatConfig = new CustomHat(CustomHat.HatType.Schleife);
			}

			// Cut Terminator Hat
			if (hatConfig != null && hatConfig.hatType == CustomHat.HatType.None)
				hatConfig = null;
		}

        #endregion initialisation

		#region acessors
		public Gender gender { get; private set; }
		public CustomHair hairConfig { get; private set; }
		public CustomShort shortConfig { get; private set; }
		public CustomShoe shoeConfig { get; private set; }
		public CustomHand handConfig { get; private set; }
		public CustomHat hatConfig { get; private set; }
        #endregion acessors

        #region personalization server val creator
        void _createLoadedConfig(List<int> obj)
		{
			// Expects six ints in the order GetItemsForPersistOperations writes them, and any
			// other count leaves this object unchanged. A value of 1 means Boy and any other value
			// means Girl; gender is decoded first because the item lookups depend on it. An ID
			// with no match, such as 0 for an empty slot, leaves that slot null.
			if(obj.Count == 6){
				
				_cachedId = long.MaxValue;
				
				gender = ( obj[0] == 1? Gender.Boy : Gender.Girl );
				
				hairConfig = null;
				
				foreach(var m in PlayerCustomizationItems.getHairs(gender)){
					if(m.uniqueID == obj[1]){
						hairConfig = m;
						break;
					}
				}
				shortConfig = null;
				
				foreach(var m in PlayerCustomizationItems.getShorts(gender)){
					if(m.uniqueID == obj[2]){
						shortConfig = m;
						break;
					}
				}
				
				shoeConfig = null;
				
				foreach(var m in PlayerCustomizationItems.getShoe(gender)){
					if(m.uniqueID == obj[3]){
						shoeConfig = m;
						break;
					}
				}
				
				handConfig = null;
				
				foreach(var m in PlayerCustomizationItems.getHands(gender)){
					if(m.uniqueID == obj[4]){
						handConfig = m;
						break;
					}
				}
				
				// The hat is rebuilt from its ID rather than looked up, so 0 gives None and a null
				// hat. Unlike the constructor, this path does not put Schleife on a girl whose
				// saved hat is 0.
				var hatGot = obj [5];
				
				var hat = CustomHat.getTypeForUniqueId (hatGot);
				
				hatConfig = null;
				
				if(hat != CustomHat.HatType.None){
					
					hatConfig = new CustomHat(hat);
				}
			}
		}
		#endregion personalization server val creator

		public List<PersistentItem> GetItemsForPersistOperations(string key)  {
            // The layout is gender (1 for boy, 2 for girl), then the hair, shorts, shoe, hand and
            // hat IDs, with 0 for an empty slot. Example: a girl wearing only Schleife saves 2, 0,
            // 0, 0, 0, 106.
            List<int> parts = new List<int> () {
				gender == Gender.Boy ? 1 : 2,
				hairConfig == null  ? 0 : hairConfig.uniqueID,
				shortConfig == null ? 0 : shortConfig.uniqueID,
				shoeConfig == null ? 0 : shoeConfig.uniqueID,
				handConfig == null ? 0 : handConfig.uniqueID,
				hatConfig == null ? 0 : hatConfig.uniqueID
			};
			
			return new List<PersistentItem> () {
				new PersistentIntsItem(key, parts, _createLoadedConfig)
			};	
		}


		/// <summary>
		/// A slot's terminator counts as worn when that slot is empty. In every other case the item
		/// is matched by uniqueID against all slots, whatever its type. Example: a hat terminator
		/// on a boy with no hat returns true.
		/// </summary>
		public bool Contains(CustomBase b)
		{
			if (b == null)
				return false;
			
			if(b is CustomHair && b.isTerminator)
			{
				if(hairConfig == null || hairConfig.isTerminator)
					return true;
			}
			
			if(b is CustomShort && b.isTerminator)
			{
				if(shortConfig == null || shortConfig.isTerminator)
					return true;
			}
			
			if(b is CustomShoe && b.isTerminator)
			{
				if(shoeConfig == null || shoeConfig.isTerminator)
					return true;
			}
			
			if(b is CustomHand && b.isTerminator)
			{
				if(handConfig == null || handConfig.isTerminator)
					return true;
			}
			
			if(b is CustomHat && b.isTerminator)
			{
				if(hatConfig == null || hatConfig.isTerminator)
					return true;
			}

			if(hairConfig != null && hairConfig.uniqueID == b.uniqueID)
			{
				return true;
			}
			if(shortConfig != null && shortConfig.uniqueID == b.uniqueID)
			{
				return true;
			}
			if(shoeConfig != null && shoeConfig.uniqueID == b.uniqueID)
			{
				return true;
			}
			if(handConfig != null && handConfig.uniqueID == b.uniqueID)
			{
				return true;
			}
			if(hatConfig != null && hatConfig.uniqueID == b.uniqueID)
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Clears a slot only if the given item is the one worn there, matched by ID, and keeps
		/// every other slot. Removing a girl's hat puts Schleife back. A new instance is returned
		/// unless an argument is null.
		/// </summary>
		public static PlayerCustomization Remove(PlayerCustomization src, CustomBase toAdd)
		{
			if (src == null)
				return null;
			
			if (toAdd == null)
				return src;
			
			CustomHair hair = src.hairConfig;
			
			if(toAdd is CustomHair && src.hairConfig != null)
			{
				if( toAdd.uniqueID == src.hairConfig.uniqueID)
				{
					hair = null;
				}
			}
			
			CustomShort shorts = src.shortConfig;
			
			if(toAdd is CustomShort && src.shortConfig != null)
			{
				if( toAdd.uniqueID == src.shortConfig.uniqueID)
				{
					shorts = null;
				}
			}
			
			CustomShoe shoe = src.shoeConfig;
			
			if(toAdd is CustomShoe && src.shoeConfig != null)
			{
				if( toAdd.uniqueID == src.shoeConfig.uniqueID)
				{
					shoe = null;
				}
			}
			
			CustomHand hand = src.handConfig;
			
			if(toAdd is CustomHand && src.handConfig != null)
			{
				if( toAdd.uniqueID == src.handConfig.uniqueID)
				{
					hand = null;
				}
			}
			
			CustomHat hat = src.hatConfig;
			
			if(toAdd is CustomHat && src.hatConfig != null)
			{
				if( toAdd.uniqueID == src.hatConfig.uniqueID)
				{
					if(src.gender == Gender.Girl){
						// girls always have hair
						hat = new CustomHat(CustomHat.HatType.Schleife);
					}else{
						hat = null;
					}
				}
			}
			
			return new PlayerCustomization(src.gender, hair, shorts, shoe, hand, hat);
		}
		
		/// <summary>
		/// Puts the given item into the slot of its type, or clears that slot for a terminator, and
		/// keeps the other slots. A cleared hat on a girl gets Schleife again from the constructor.
		/// </summary>
		public static PlayerCustomization Combine(PlayerCustomization src, CustomBase toAdd)
		{
			if (src == null)
				return null;
			
			if (toAdd == null)
				return src;
			
			CustomHair hair;
			
			if(toAdd is CustomHair)
			{
				if(toAdd.isTerminator)
				{
					hair = null;
				}
				else
				{
					hair = (CustomHair)toAdd;
				}
			}
			else
			{
				hair = src.hairConfig;
			}
			
			
			CustomShort shorts;
			
			if(toAdd is CustomShort)
			{
				if(toAdd.isTerminator)
				{
					shorts = null;
				}
				else
				{
					shorts = (CustomShort)toAdd;
				}
			}
			else
			{
				shorts = src.shortConfig;
			}
			
			CustomShoe shoe;
			
			if(toAdd is CustomShoe)
			{
				if(toAdd.isTerminator)
				{
					shoe = null;
				}
				else
				{
					shoe = (CustomShoe)toAdd;
				}
			}
			else
			{
				shoe = src.shoeConfig;
			}
			
			CustomHand hand;
			
			if(toAdd is CustomHand)
			{
				if(toAdd.isTerminator)
				{
					hand = null;
				}
				else
				{
					hand = (CustomHand)toAdd;
				}
			}
			else
			{
				hand = src.handConfig;
			}
			
			
			CustomHat hat;
			
			if(toAdd is CustomHat)
			{
				if(toAdd.isTerminator || ((CustomHat)toAdd).hatType == CustomHat.HatType.None)
				{
					hat = null;
				}
				else
				{
					hat = (CustomHat)toAdd;
				}
			}
			else
			{
				hat = src.hatConfig;
			}
			
			return new PlayerCustomization(src.gender, hair, shorts, shoe, hand, hat);
		}
		
        public long GetId()
        {
			if(_cachedId == long.MaxValue){
				// Packs the outfit into one number: each slot takes three digits of its own (IDs
				// run up to 106) and girls add 1000 to the fifth power. Example: a boy with hair 12
				// and shorts 91 gives 12 + 91,000 = 91,012.
				long reg = (gender==Gender.Boy)? 0: (1000L*1000*1000*1000*1000);
	
				reg += (hairConfig != null)? hairConfig.uniqueID: 0;
				reg += (shortConfig != null)? shortConfig.uniqueID*1000L: 0;
				reg += (shoeConfig != null)? shoeConfig.uniqueID*1000L*1000: 0;
				reg += (handConfig != null)? handConfig.uniqueID*1000L*1000*1000: 0;
				// The hat field holds at most 106 × 10^12, which is below the girl offset of
				// 10^15. Example: a girl wearing only Schleife gives 1,000,000,000,000,000 +
				// 106,000,000,000,000 = 1,106,000,000,000,000.
				reg += (hatConfig != null)? hatConfig.uniqueID*1000L*1000*1000*1000: 0;
				
				_cachedId = reg;
			}
			
            return _cachedId;
        }

        /// <summary>
        /// The texture is not cached here, so every call goes to PlayerTextureGenerator.
        /// </summary>
        public Texture2D getTexture()
        {
            return PlayerTextureGenerator.getTextureFromConfig(this);
        }


	}

}
