using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using SaveGameFree;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class GameManager : SingletonMonoBehaviour<GameManager>
{
    bool CheckAndSetupExceptedObject(string keyName, string roomId, GameObject exObject)
    {
        bool flag = false;
        if (keyName.Equals("object012") && roomId.Equals("spare007"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke003", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object015") && roomId.Equals("spare007"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("gimmick002", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object025") && roomId.Equals("spare011") && exObject.transform.parent.name.Equals("Event1"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke005A", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object026") && roomId.Equals("spare011") && exObject.transform.parent.name.Equals("Event1"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke005B", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object025") && roomId.Equals("spare011") && exObject.transform.parent.name.Equals("Event2"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke006A", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object026") && roomId.Equals("spare011") && exObject.transform.parent.name.Equals("Event2"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke006B", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object027") && roomId.Equals("bg_game01_01"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke007", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object027") && roomId.Equals("spare012"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke007", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object031") && roomId.Equals("bg_game01_02a"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("gimmick006", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object062") && roomId.Equals("bg_game01_02a"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("gimmick006", false)
                && !(saveData.gameBoolDatas.TryGetValueEx("ke022", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object038") && roomId.Equals("bg_game01_02"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke009S", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object038") && roomId.Equals("spare017"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke009S", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object040") && roomId.Equals("bg_game01_03"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("gimmick009", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object043") && roomId.Equals("bg_game02_01"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke010", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object044") && roomId.Equals("bg_game02_01"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke011", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object043") && roomId.Equals("spare019"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke010", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object044") && roomId.Equals("spare019"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke011", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object058") && roomId.Equals("bg_game01_04") && exObject.transform.parent.name.Equals("Event7"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke012", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object049") && roomId.Equals("bg_game01_04a") && exObject.transform.parent.name.Equals("Event4"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke012", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object058") && roomId.Equals("bg_game01_04") && exObject.transform.parent.name.Equals("Event8"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke013", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object049") && roomId.Equals("bg_game01_04a") && exObject.transform.parent.name.Equals("Event5"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke013", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object059") && roomId.Equals("bg_game01_04") && exObject.transform.parent.name.Equals("Event9"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke014", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object050") && roomId.Equals("bg_game01_04a") && exObject.transform.parent.name.Equals("Event6"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke014", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object059") && roomId.Equals("bg_game01_04") && exObject.transform.parent.name.Equals("Event10"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke015", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object050") && roomId.Equals("bg_game01_04a") && exObject.transform.parent.name.Equals("Event7"))
        {
            if (saveData.gameBoolDatas.TryGetValueEx("ke015", false))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object011") && roomId.Equals("spare006"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke016", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object011") && roomId.Equals("bg_game01_04a"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke016", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object060") && roomId.Equals("bg_game02_02a"))
        {
            if ((saveData.gameBoolDatas.TryGetValueEx("ke014", false)
                && saveData.gameBoolDatas.TryGetValueEx("ke015", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object054") && roomId.Equals("spare014"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke018", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object055") && roomId.Equals("spare025"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke019", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object063") && roomId.Equals("bg_game02_02"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke021", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        else if (keyName.Equals("object064") && roomId.Equals("bg_game01_04"))
        {
            if (!(saveData.gameBoolDatas.TryGetValueEx("ke022", false)))
            {
                ChangeColorForImageAndSprite(true, exObject);
            }
            else
            {
                ChangeColorForImageAndSprite(false, exObject);
            }
            flag = false;
        }
        return flag;
    }

    void RefreshItemAndObjectInRoom(Transform baseParent)
    {
        foreach (Transform t in baseParent.Find("EventArea"))
        {
            foreach (Transform tt in t)
            {
                if (tt.name.Equals("Item"))
                {
                    Transform item = tt;
                    if (item)
                    {
                        string spriteItemName = string.Empty;
                        if (item.gameObject.GetComponent<SpriteRenderer>() != null)
                        {
                            spriteItemName = item.gameObject.GetComponent<SpriteRenderer>().sprite.name;
                        }
                        else if (item.gameObject.GetComponent<Image>() != null)
                        {
                            spriteItemName = item.gameObject.GetComponent<Image>().sprite.name;
                        }
                        if (!(spriteItemName.Equals(string.Empty)))
                        {
                            if (!System.Text.RegularExpressions.Regex.IsMatch(spriteItemName.Substring(spriteItemName.Length - 1), "[^a-zA-z]"))
                            {
                                spriteItemName = spriteItemName.Substring(0, spriteItemName.Length - 1);
                            }
                            if (!CheckAndSetupExceptedItem(spriteItemName, baseParent.name, item.gameObject))
                            {
                                if (saveData.gameBoolDatas.TryGetValueEx(baseParent.name + " " + t.name + " " + item.name + " " + spriteItemName, false))
                                {
                                    item.gameObject.SetActive(false);
                                }
                                else
                                {
                                    item.gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }
                else if (tt.name.Equals("Object"))
                {
                    Transform obj = tt;
                    if (obj)
                    {
                        string spriteObjName = string.Empty;
                        if (obj.gameObject.GetComponent<SpriteRenderer>() != null)
                        {
                            spriteObjName = obj.gameObject.GetComponent<SpriteRenderer>().sprite.name;
                        }
                        else if (obj.gameObject.GetComponent<Image>() != null)
                        {
                            spriteObjName = obj.gameObject.GetComponent<Image>().sprite.name;
                        }
                        if (!(spriteObjName.Equals(string.Empty)))
                        {
                            bool isOnState = false;
                            if (!System.Text.RegularExpressions.Regex.IsMatch(spriteObjName.Substring(spriteObjName.Length - 1), "[^a-zA-z]"))
                            {
                                spriteObjName = spriteObjName.Substring(0, spriteObjName.Length - 1);
                                isOnState = true;
                            }
                            ObjectItem objectModel = ObjectItems.GetObjectItemFromId(spriteObjName);
                            if (objectModel != null && objectModel.objectRelationalId != null && !(objectModel.objectRelationalId.Equals(string.Empty)))
                            {
                                if (!CheckAndSetupExceptedObject(spriteObjName, baseParent.name, obj.gameObject))
                                {
                                    if (saveData.gameBoolDatas.TryGetValueEx(baseParent.name + " " + t.name + " " + obj.name + " " + spriteObjName, false))
                                    {
                                        if (obj.GetComponent<SpriteRenderer>() != null)
                                        {
                                            if (isOnState)
                                            {
                                                Sprite newTextureObject = spriteAtlasObject.GetSprite(objectModel.objectRelationalId + "a");
                                                obj.GetComponent<SpriteRenderer>().sprite = newTextureObject;
                                                obj.GetComponent<SpriteRenderer>().sprite.name = objectModel.objectRelationalId + "a";
                                            }
                                            else
                                            {
                                                Sprite newTextureObject = spriteAtlasObject.GetSprite(objectModel.objectRelationalId);
                                                obj.GetComponent<SpriteRenderer>().sprite = newTextureObject;
                                                obj.GetComponent<SpriteRenderer>().sprite.name = objectModel.objectRelationalId;
                                            }
                                        }
                                        else if (obj.GetComponent<Image>() != null)
                                        {
                                            if (isOnState)
                                            {
                                                obj.GetComponent<Image>().sprite = spriteAtlasObject.GetSprite(objectModel.objectRelationalId + "a");
                                                obj.GetComponent<Image>().sprite.name = objectModel.objectRelationalId + "a";
                                            }
                                            else
                                            {
                                                obj.GetComponent<Image>().sprite = spriteAtlasObject.GetSprite(objectModel.objectRelationalId);
                                                obj.GetComponent<Image>().sprite.name = objectModel.objectRelationalId;
                                            }
                                        }
                                        spriteObjName = objectModel.objectRelationalId;
                                        CheckAndSetupExceptedObject(spriteObjName, baseParent.name, obj.gameObject);
                                    }
                                }
                            }
                            else
                            {
                                if (!CheckAndSetupExceptedObject(spriteObjName, baseParent.name, obj.gameObject))
                                {
                                    if (saveData.gameBoolDatas.TryGetValueEx(baseParent.name + " " + t.name + " " + obj.name + " " + spriteObjName, false))
                                    {
                                        obj.gameObject.SetActive(false);
                                        if (obj.transform.parent.Find("TouchPoint"))
                                        {
                                            Transform triggerObj = obj.transform.parent.Find("TouchPoint");
                                            triggerObj.gameObject.SetActive(false);
                                        }
                                    }
                                    else
                                    {
                                        obj.gameObject.SetActive(true);
                                    }
                                }
                                if (!CheckAndSetupExceptedItem(spriteObjName, baseParent.name, obj.gameObject))
                                {
                                    if (saveData.gameBoolDatas.TryGetValueEx(baseParent.name + " " + t.name + " " + obj.name + " " + spriteObjName, false))
                                    {
                                        obj.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        obj.gameObject.SetActive(true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
