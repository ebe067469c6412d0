/*
 * An Rtu that starts with 16-bit analogue width and no point lists, shopping lists or filesystems.
 * Applying a configuration stores only its configuration info.
 */
namespace Support {
    using Medina;

    internal class ConfiguredRtu : Rtu {

        public ConfiguredRtu() {
            _analogueWidth = AnaloguePointWidth._16Bit;
            _allPoints = null;
            _digitalPoints = null;
            _pulseCounterPoints = null;
            _analoguePoints = null;

            _digitalShoppingList = null;
            _pulseCounterShoppingList = null;
            _analogueShoppingList = null;
            _shoppingLists = null;

            _filesystems.Clear();
        }

        /// <summary>
        /// Intentionally empty: this unit has no point lists to process.
        /// </summary>
        public override void ProcessPoints() {
        }

        /// <summary>
        /// Builds a new RtuConfigInfo from the response's ConfigInfo.
        /// </summary>
        internal override void ApplyConfiguration(MedMesConfigurationResponse response) {
            _configInfo = new RtuConfigInfo(response.ConfigInfo);
        }
    }
}
