/*
 * JSON shape of the recommended-games reply, mapped by LitJson in RecommendTool. The nested Data
 * list holds one entry per game, and each entry's icon_url is downloaded there.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecommendDataModel
{
    public int status;
    public int code;
    public string message;
    public List<Data> data;
    public class Data {
        public int id;
        public string name;
        public string icon_url;
        public int size;
        public int players_number;
        public string download_url;
        public string user_comment;
        public int order;
    }
}
