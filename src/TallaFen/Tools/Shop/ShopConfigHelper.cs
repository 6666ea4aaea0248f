/*
 * Persists which shop items are activated, the selected item and the no-ads flag to an XML file
 * under persistentDataPath, and reads them back. Each true or false is stored as a random integer
 * whose parity carries it (even for true, odd for false), then encrypted with Cryptography.DES, so
 * the stored text differs between saves. SaveConfig builds the document, moves the current file to
 * a backup, writes a temp file and moves that into place. LoadConfig reads the main file or else
 * the temp file, applies selection and no-ads straight to Shop.Inst, and returns the item flags
 * keyed by name.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace TallaFen.Tools.Shop
{
    public class ShopConfigHelper : MonoBehaviour
    {
        const string NODE_ROOT = "Items";
        const string TAG_SELECTED_ITEM_NAME = "SelectedItem";
        const string TAG_ADS = "ADS";
        const string NODE_ITEM = "Item";
        const string TAG_ITEM_NAME = "Name";
        const string TAG_ITEM_PRICE = "Price";

        const string CONFIG_DIRECTORY = "Resources/Data";
        const string CONFIG_FILE      = "Shop.xml";
        const string LAST_CONFIG_FILE = "LastShop.xml";
        const string TEMP_CONFIG_FILE = "TempShop.xml";
        const string CONFIG_PATH      = CONFIG_DIRECTORY + "/" + CONFIG_FILE;
        const string LAST_CONFIG_PATH = CONFIG_DIRECTORY + "/" + LAST_CONFIG_FILE;
        const string TEMP_CONFIG_PATH = CONFIG_DIRECTORY + "/" + TEMP_CONFIG_FILE;
        
        public static void SaveConfig( IEnumerable<IShopItem> pItems )
        {
            try
            {
                var doc = new XmlDocument();

                var root = doc.CreateElement( NODE_ROOT );
                doc.AppendChild( root );

                var attr = doc.CreateAttribute( TAG_SELECTED_ITEM_NAME );
                // An empty value is written when nothing is selected.
                attr.Value = Shop.Inst.SelectedItem == null ? string.Empty : Shop.Inst.SelectedItem.Name;
                root.Attributes.Append( attr );

                attr = doc.CreateAttribute( TAG_ADS );
                attr.Value = GetAdsPriceString();
                root.Attributes.Append( attr );
                
                foreach ( var item in pItems )
                {
                    var nodeItem = doc.CreateElement( NODE_ITEM );
                    root.AppendChild( nodeItem );

                    attr = doc.CreateAttribute( TAG_ITEM_NAME );
                    // Items are keyed by Name, and if two share one, LoadConfig keeps only the
                    // first.
                    attr.Value = item.Name;
                    nodeItem.Attributes.Append( attr );

                    attr = doc.CreateAttribute( TAG_ITEM_PRICE );
                    attr.Value = GetItemPriceString( item );
                    nodeItem.Attributes.Append( attr );                  
                }

                var configDir = GetConfigFileDirectory();
                if ( !Directory.Exists( configDir ) )
                {
                    Directory.CreateDirectory( configDir );
                }

                // This deletes the current file, so until the Move below only the backup and temp
                // files exist.
                BackupsShopConfig();

                doc.Save( GetTempConfigFilePath() );
                // File.Move throws if the destination exists; the delete in BackupsShopConfig
                // clears the way, and if it failed the outer catch logs the error and the new data
                // stays in the temp file.
                File.Move( GetTempConfigFilePath(), GetConfigFilePath() );
            }
            catch ( Exception err )
            {
                // Errors are only logged, so the caller cannot tell whether the save worked.
                Debug.LogError( "Saving Shop Config:" + err.Message );
            }
        }

        public static Dictionary<string, bool> LoadConfig()
        {
            var ret = new Dictionary<string, bool>();
            XmlDocument doc = new XmlDocument();
            try
            {
                var configFilePath = GetConfigFilePath();
                if ( !File.Exists( configFilePath ) )
                {
                    // The temp file holds a save that was written but not moved into place.
                    configFilePath = GetTempConfigFilePath();
                }
                if ( !File.Exists( configFilePath ) )
                {
                    // Throwing here sends control to the catch, which logs a warning and returns
                    // the empty dictionary.
                    throw new Exception( "shop config file not exists" );
                }
                doc.Load( configFilePath );
                
                var root = doc.SelectSingleNode( NODE_ROOT );
                if ( root == null )
                {
                    return ret;
                }
                else
                {
                    var rootEle = root as XmlElement;
                    if (rootEle.HasAttribute( TAG_SELECTED_ITEM_NAME ) )
                    {
                        // Selection and no-ads go straight onto Shop.Inst instead of into the
                        // returned dictionary.
                        Shop.Inst.SelectedItem = Shop.Inst.GetItem( rootEle.Attributes[ TAG_SELECTED_ITEM_NAME ].Value );
                    }
                    if ( rootEle.HasAttribute( TAG_ADS ) )
                    {
                        Shop.Inst.IsNoAds = GetPrice( rootEle.Attributes[ TAG_ADS ].Value );
                    }
                }

                XmlNodeList nodeList = root.SelectNodes( NODE_ITEM );
                if ( nodeList == null || nodeList.Count == 0 )
                {
                    return ret;
                }

                XmlElement nodeItem;
                string name;
                // Each item assigns price before it is used, because an element without a Price
                // attribute is skipped.
                bool price = false;

                foreach ( var node in nodeList )
                {
                    nodeItem = node as XmlElement;
                    if ( nodeItem != null )
                    {
                        if ( nodeItem.HasAttribute( TAG_ITEM_NAME ) )
                        {
                            name = nodeItem.Attributes[ TAG_ITEM_NAME ].Value;
                        }
                        else
                        {
                            continue;
                        }

                        if ( nodeItem.HasAttribute( TAG_ITEM_PRICE ) )
                        {
                            price = GetPrice( nodeItem.Attributes[ TAG_ITEM_PRICE ].Value );
                        }
                        else
                        {
                            continue;
                        }

                        // Duplicate names keep the first value read.
                        if ( !ret.ContainsKey( name ) )
                        {
                            ret.Add( name, price );
                        }
                    }
                }
            }
            catch ( Exception err )
            {
                Debug.LogWarning( "Loading Shop Config File:" + err.Message );
                // Whatever was added before the failure is returned, and changes already made to
                // Shop.Inst stay.
                return ret;
            }
            return ret;          
        }

        internal static string GetConfigFilePath()
        {
            return Application.persistentDataPath + "/" + CONFIG_PATH;
        }

        /// <summary>
        /// Falls back to the backup and not the temp file, unlike LoadConfig; returns null when
        /// neither file exists.
        /// </summary>
        public static string GetConfigFilePathIfExists()
        {
            if ( File.Exists( GetConfigFilePath() ) )
            {
                return Application.persistentDataPath + "/" + CONFIG_PATH;
            }
            else if ( File.Exists( GetLastConfigFilePath() ) )
            {
                return Application.persistentDataPath + "/" + LAST_CONFIG_PATH;
            }
            else
            {
                return null;
            }
        }

        internal static string GetTempConfigFilePath()
        {
            return Application.persistentDataPath + "/" + TEMP_CONFIG_PATH;
        }

        internal static string GetLastConfigFilePath()
        {
            return Application.persistentDataPath + "/" + LAST_CONFIG_PATH;
        }

        static void BackupsShopConfig()
        {
            if ( File.Exists( GetConfigFilePath() ) )
            {
                try
                {
                    // Overwriting lets each save replace the previous backup.
                    File.Copy( GetConfigFilePath(), GetLastConfigFilePath(), true );
                    File.Delete( GetConfigFilePath() );
                }
                catch ( Exception err )
                {
                    Debug.LogError( "Backups Shop Config:" + err.Message );
                }
            }
        }

        static string GetConfigFileDirectory()
        {
            return Application.persistentDataPath + "/" + CONFIG_DIRECTORY;
        }

        static string GetItemPriceString( IShopItem pItem )
        {
            // The upper bound is exclusive, so the result is at most int.MaxValue - 1 and the
            // increment below cannot overflow; an activated item drawing 7 stores 8, and an
            // inactive one drawing 8 stores 9.
            int price = UnityEngine.Random.Range(0, int.MaxValue );
            if ( pItem.IsActivated )
            {
                if ( price % 2 != 0 )
                {
                    price++;
                }
            }
            else
            {
                if ( price % 2 == 0 )
                {
                    price++;
                }
            }
            string priceString = Cryptography.DES.DESEncrypt( price.ToString() );
            return priceString;
        }

        static bool GetPrice( string pEncryptedPrice )
        {
            if ( string.IsNullOrEmpty( pEncryptedPrice ) )
            {
                return false;
            }
            // Starting odd means text that fails to decrypt or parse reads as false.
            int priceNumber = 1;
            string price = Cryptography.DES.DESDecrypt( pEncryptedPrice );
            try
            {
                priceNumber = int.Parse( price );
            }
            catch{}
            // Decrypting to "42" gives true and "43" gives false; negative odd numbers leave a
            // remainder of -1, so they also read as false.
            return priceNumber % 2 == 0;
        }

        static string GetAdsPriceString()
        {
            // Same encoding as item prices, with the flag taken from Shop.Inst.IsNoAds.
            int price = UnityEngine.Random.Range( 0, int.MaxValue );
            if ( Shop.Inst.IsNoAds )
            {
                if ( price % 2 != 0 )
                {
                    price++;
                }
            }
            else
            {
                if ( price % 2 == 0 )
                {
                    price++;
                }
            }
            string priceString = Cryptography.DES.DESEncrypt( price.ToString() );
            return priceString;
        }      
    }
}
