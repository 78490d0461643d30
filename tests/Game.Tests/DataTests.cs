using System;
using System.Collections.Generic;
using Model;
using Xunit;

/// <summary>The game's own table reader, JSON, save cipher and events.</summary>
public class DataTests
{
    [Fact]
    public void CsvTableParsesIntoItsDtos()
    {
        Fresh.Run(() =>
        {
            SkillCsv skills = new SkillCsv();
            skills.Init("\uFEFFid,iconResId,startResId,rangeResId,processResId,hitResId,buffResId,coolDown,lastTime,deltaTime,effectFun,parameter,describe\r\n"
                + "1,10,11,12,13,14,15,1500,2500,0.5,fun,150#0,desc\r\n\r\n"
                + "2,20,21,22,23,24,25,1000,0,0,,,\r\n", CsvType.CSV_TYPE_SKILL);
            Assert.Equal(new[] { 1, 2 }, skills.m_dataList.Keys);
            SkillDto skill = skills.m_dataList[1];
            Assert.Equal(15, skill.buffResId);
            Assert.Equal(1.5f, skill.coolDown, 5);
            Assert.Equal(0.0005f, skill.deltaTime, 7);
            Assert.Equal("150#0", skill.parameter);
            Assert.Equal("", skills.m_dataList[2].describe);

            PetCsv pets = new PetCsv();
            pets.Init("id,resId,name,description,money,gold,bullet,itemid\n2010,3,cat,nice,0,100,1#10$11:2#12,5500010\n", CsvType.CSV_TYPE_PET);
            PetDto pet = pets.m_dataList[2010];
            Assert.Equal(2, pet.bulletList.Count);
            Assert.Equal(new List<int> { 10, 11 }, pet.bulletList[0].bulletIds);
            Assert.Equal(2, pet.bulletList[1].emitterId);
        });
    }

    [Fact]
    public void JsonGivesWholeNumbersAsIntAndDecimalsAsFloat()
    {
        Fresh.Run(() =>
        {
            Dictionary<string, object> map = (Dictionary<string, object>)AppUtility.Json.Deserialize("{\"a\":5,\"b\":0.5,\"s\":\"5\",\"l\":[1,{\"t\":true}]}");
            Assert.IsType<int>(map["a"]);
            Assert.IsType<float>(map["b"]);
            Assert.IsType<string>(map["s"]);
            Assert.True((bool)((Dictionary<string, object>)((List<object>)map["l"])[1])["t"]);
            Assert.Null(AppUtility.Json.Deserialize("{bad"));
            string text = AppUtility.Json.Serialize(new Dictionary<string, string> { { "name", "a\"b" } });
            Assert.Equal("a\"b", ((Dictionary<string, object>)AppUtility.Json.Deserialize(text))["name"]);
        });
    }

    [Fact]
    public void SaveTextRoundTripsAndAGarbledOneIsRejected()
    {
        Fresh.Run(() =>
        {
            EncryptionMgr cipher = EncryptionMgr.GetInstance();
            cipher.SymmetricMethod();
            string json = "{\"guideStep\":18,\"userGUID\":\"dev\"}";
            string saved = cipher.Encrypto(json);
            Assert.Equal(saved, System.Text.Encoding.Default.GetString(System.Text.Encoding.Default.GetBytes(saved)));
            Assert.Equal(json, cipher.Decrypto(saved));
            foreach (string bad in new[] { "", json, saved.Substring(0, saved.Length / 2) })
            {
                Assert.ThrowsAny<Exception>(() => LitJson.JsonMapper.ToObject<UserData>(cipher.Decrypto(bad)));
            }
        });
    }

    class Listener : GameEvent.IEvent
    {
        public List<GameEvent.EventMessageBase> messages = new List<GameEvent.EventMessageBase>();

        public void OnMessage(GameEvent.EventMessageBase message)
        {
            messages.Add(message);
        }
    }

    [Fact]
    public void EventReachesARegisteredListener()
    {
        Fresh.Run(() =>
        {
            Listener listener = new Listener();
            AppUtility.Singleton<GameEvent.EventMgr>.GetInstance().AddLinsener(listener);
            UIMessageFinishWait message = new UIMessageFinishWait();
            AppUtility.Singleton<GameEvent.EventMgr>.GetInstance().Dispatch(message);
            Assert.Same(message, Assert.Single(listener.messages));
            Assert.Equal(UIMessageAction.UI_MESSAGE_ACT_FINISH_WAIT, (UIMessageAction)message.eventMessageAction);
        });
    }
}
