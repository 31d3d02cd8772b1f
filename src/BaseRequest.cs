/*
 * Base for server requests; ToString serializes the whole object, handler name included, to JSON.
 */
using LitJson;

public abstract class BaseRequest
{
    public string requestHandler { get; set; }

    protected BaseRequest(){}

    public override string ToString()
    {
        return JsonMapper.ToJson(this);
    }
}
