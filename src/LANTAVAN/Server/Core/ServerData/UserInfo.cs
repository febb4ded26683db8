/*
 * Basic profile data for a player, stored in the Parse class "UserInfo". It holds a name, gender,
 * constellation, age and head-image string. It is built from or refreshed from a
 * LocalData.UserInfo, and both paths copy the same five fields. Age is the only integer; the other
 * fields are strings.
 */
using Parse;

namespace LANTAVAN.Server.Core.ServerData
{
  //基本信息
  [ParseClassName("UserInfo")]
  public class UserInfo : ServerObject
  {
    public UserInfo()
    {}

    /// <summary>
    /// The local object must be non-null, because each of its five fields is read.
    /// </summary>
    public UserInfo(LocalData.UserInfo localUserInfo)
    {
      UserName = localUserInfo.UserName;
      Gender = localUserInfo.Gender;
      Constellation = localUserInfo.Constellation;
      Age = localUserInfo.Age;
      HeadImage = localUserInfo.HeadImage;
    }

    /// <summary>
    /// 玩家名字
    /// </summary>
    [ParseFieldName("userName")]
    public string UserName
    {
      get { return GetProperty<string>("UserName"); }
      set { SetProperty(value, "UserName"); }
    }
    /// <summary>
    /// 性别
    /// </summary>
    [ParseFieldName("gender")]
    public string Gender
    {
      get { return GetProperty<string>("Gender"); }
      set { SetProperty(value, "Gender"); }
    }
    /// <summary>
    /// 星座
    /// </summary>
    [ParseFieldName("constellation")]
    public string Constellation
    {
      get { return GetProperty<string>("Constellation"); }
      set { SetProperty(value, "Constellation"); }
    }

    /// <summary>
    /// 年龄
    /// </summary>
    [ParseFieldName("age")]
    public int Age
    {
      get { return GetProperty<int>("Age"); }
      set { SetProperty(value, "Age"); }
    }

    /// <summary>
    /// 头像信息
    /// </summary>
    [ParseFieldName("headImage")]
    public string HeadImage
    {
      get { return GetProperty<string>("HeadImage"); }
      set { SetProperty(value, "HeadImage"); }
    }

    /// <summary>
    /// Overwrites the five profile fields of an existing object in place, so the same server object
    /// is reused rather than replaced.
    /// </summary>
    public void Populate(LocalData.UserInfo localUserInfo)
    {
      UserName = localUserInfo.UserName;
      Gender = localUserInfo.Gender;
      Constellation = localUserInfo.Constellation;
      Age = localUserInfo.Age;
      HeadImage = localUserInfo.HeadImage;
    }
  }
}
