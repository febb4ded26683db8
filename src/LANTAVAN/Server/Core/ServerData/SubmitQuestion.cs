/*
 * Record of a question or problem report that a user submits, stored in the Parse class
 * "SubmitQuestion". It carries a list of image strings together with phone type, network type,
 * model, OS, user id, question type and description text. It can be built from separate values or
 * copied from a LocalData.SubmitQuestion. All fields are plain strings apart from the image list.
 */
using System.Collections.Generic;
using Parse;
using Debug = UnityEngine.Debug;

namespace LANTAVAN.Server.Core.ServerData
{
  [ParseClassName("SubmitQuestion")]
  public class SubmitQuestion : ServerObject
  {
    public SubmitQuestion()
    {}

    /// <summary>
    /// Assigns each argument to its field in order. The image list is passed to SetProperty as is;
    /// it is neither copied nor checked for null.
    /// </summary>
    public SubmitQuestion(List<string> images, string phoneType, string netType, string model, string os, string userId, string questType, string desc)
    {
      Images = images;
      PhoneType = phoneType;
      NetType = netType;
      Model = model;
      OS = os;
      UserId = userId;
      QuestType = questType;
      Desc = desc;
    }

    /// <summary>
    /// Copies the same eight fields from the local record. The local object must not be null,
    /// because each of its members is read.
    /// </summary>
    public SubmitQuestion(LocalData.SubmitQuestion submitQuestion)
    {
      Images = submitQuestion.Images;
      PhoneType = submitQuestion.PhoneType;
      NetType = submitQuestion.NetType;
      Model = submitQuestion.Model;
      OS = submitQuestion.OS;
      UserId = submitQuestion.UserId;
      QuestType = submitQuestion.QuestType;
      Desc = submitQuestion.Desc;
    }

    [ParseFieldName("images")]
    public IList<string> Images
    {
      get { return GetProperty<IList<string>>("Images"); }
      set { SetProperty(value, "Images"); }
    }

    [ParseFieldName("phoneType")]
    public string PhoneType
    {
      get { return GetProperty<string>("PhoneType"); }
      set { SetProperty(value, "PhoneType"); }
    }

    [ParseFieldName("netType")]
    public string NetType
    {
      get { return GetProperty<string>("NetType"); }
      set { SetProperty(value, "NetType"); }
    }

    [ParseFieldName("model")]
    public string Model
    {
      get { return GetProperty<string>("Model"); }
      set { SetProperty(value, "Model"); }
    }

    /// <summary>
    /// Stored under the key "OS", which keeps the same case as the property name, unlike the
    /// camel-case keys beside it.
    /// </summary>
    [ParseFieldName("OS")]
    public string OS
    {
      get { return GetProperty<string>("OS"); }
      set { SetProperty(value, "OS"); }
    }

    [ParseFieldName("userId")]
    public string UserId
    {
      get { return GetProperty<string>("UserId"); }
      set { SetProperty(value, "UserId"); }
    }

    [ParseFieldName("questType")]
    public string QuestType
    {
      get { return GetProperty<string>("QuestType"); }
      set { SetProperty(value, "QuestType"); }
    }

    [ParseFieldName("desc")]
    public string Desc
    {
      get { return GetProperty<string>("Desc"); }
      set { SetProperty(value, "Desc"); }
    }
  }
}
