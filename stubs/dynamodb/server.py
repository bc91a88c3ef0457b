"""Stand-in for DynamoDB: serves moto's DynamoDB backend alone on 127.0.0.1 (port from argv, default 8000)."""
import sys

from moto.moto_server.werkzeug_app import create_backend_app
from werkzeug.serving import run_simple

run_simple("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8000, create_backend_app("dynamodb"))
