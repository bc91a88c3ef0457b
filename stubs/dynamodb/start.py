"""Starts the DynamoDB stand-in (server.py) in the background unless something already answers on its
port, waits until it answers, and creates the project's tables from tables.json with their sample rows."""
import json
import os
import socket
import subprocess
import sys
import time

import boto3

PORT = 8000
HERE = os.path.dirname(os.path.abspath(__file__))


def answers():
    with socket.socket() as s:
        return s.connect_ex(("127.0.0.1", PORT)) == 0


if not answers():
    subprocess.Popen([sys.executable, os.path.join(HERE, "server.py"), str(PORT)], start_new_session=True,
                     stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)
    for _ in range(100):
        if answers():
            break
        time.sleep(0.2)
    else:
        sys.exit("the DynamoDB stand-in did not start")

client = boto3.client("dynamodb", endpoint_url=f"http://127.0.0.1:{PORT}", region_name="us-east-1",
                      aws_access_key_id="local", aws_secret_access_key="local")
existing = client.list_tables()["TableNames"]
with open(os.path.join(HERE, "..", "..", "tables.json")) as f:
    tables = json.load(f)
for name, table in tables.items():
    if name in existing:
        continue
    keys = list(table["Keys"].items())
    client.create_table(TableName=name, BillingMode="PAY_PER_REQUEST",
                        KeySchema=[{"AttributeName": k, "KeyType": t}
                                   for (k, _), t in zip(keys, ["HASH", "RANGE"])],
                        AttributeDefinitions=[{"AttributeName": k, "AttributeType": v} for k, v in keys])
    for item in table["Items"]:
        client.put_item(TableName=name, Item=item)
print(f"DynamoDB stand-in on http://127.0.0.1:{PORT}: {', '.join(tables)}")
